using LitJson;

/// <summary>
/// One line of a cutscene: who says it, the text and the head shown beside it.
/// </summary>
public class CutsceneLine
{
	public string actor;
	public string text;
	public string head;

	public CutsceneLine(string actor, string text, string head)
	{
		this.actor = actor;
		this.text = text;
		this.head = head;
	}

	public CutsceneLine(JsonData json) : this(JsonToValue.String(json, "actor", string.Empty), JsonToValue.String(json, "text", string.Empty), JsonToValue.String(json, "head", string.Empty))
	{
	}
}
