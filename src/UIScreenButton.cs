using UnityEngine;

/// <summary>
/// A button on the screen; its collider is its own box.
/// </summary>
public class UIScreenButton : UIIcon
{
	public BoxCollider2D collider2D { get { return UIEventListener.get(gameObject).GetComponent<BoxCollider2D>(); } }
}
