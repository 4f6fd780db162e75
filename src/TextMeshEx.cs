using UnityEngine;

/// <summary>
/// A text mesh in the world, shown by the renderer on its object.
/// </summary>
public class TextMeshEx : MonoBehaviour
{
	public string text { get; private set; }

	public void setText(string text)
	{
		this.text = text;
	}
}
