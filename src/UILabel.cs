using UnityEngine;

/// <summary>
/// A text label of the UI.
/// </summary>
public class UILabel : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);

	public string text { get; set; }

	// 외곽선 효과가 있는 글자
	public string textEx {
		get { return text; }
		set { text = value; }
	}
}
