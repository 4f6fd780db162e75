using UnityEngine;

/// <summary>
/// A button inside a dialog; its collider is its own box.
/// </summary>
public class UIButton : UIIcon
{
	public BoxCollider2D collider2D { get { return UIEventListener.get(gameObject).GetComponent<BoxCollider2D>(); } }
}
