using UnityEngine;

/// <summary>
/// The talk bubble: the speaker's name and a line, shown until hidden.
/// </summary>
public class CutsceneTalkBubble : MonoBehaviour
{
	public TextMeshEx speaker;
	public TextMeshEx line;
	private CutscenePlayer player;

	public void initialize(CutscenePlayer player)
	{
		this.player = player;
	}

	public void show(CutsceneLine cutsceneLine)
	{
		speaker.setText(cutsceneLine.actor);
		line.setText(cutsceneLine.text);
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}
}
