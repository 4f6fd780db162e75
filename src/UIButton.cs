using UnityEngine;

/// <summary>
/// A button inside a dialog: its sprites for its normal, pressed and disabled states; its collider
/// is its own box.
/// </summary>
public class UIButton : UIIcon
{
	public Sprite normal;
	public Sprite pressed;
	public Sprite disabled;

	public BoxCollider2D collider2D { get { return UIEventListener.get(gameObject).GetComponent<BoxCollider2D>(); } }
}
