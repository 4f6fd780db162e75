using System.Collections.Generic;
using LitJson;

/// <summary>
/// A cutscene as the server sends it: the actors on stage, in anchor order, and the lines.
/// </summary>
public class Cutscene
{
	public List<string> actors = new List<string>();
	public List<CutsceneLine> lines = new List<CutsceneLine>();

	public Cutscene(JsonData json)
	{
		foreach (JsonData actor in json["actors"])
			actors.Add((string)actor);
		foreach (JsonData line in json["lines"])
			lines.Add(new CutsceneLine(line));
	}
}
