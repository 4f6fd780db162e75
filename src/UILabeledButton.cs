using UnityEngine;

/// <summary>
/// A button with a label; while disabled, taps do not reach it.
/// </summary>
public class UILabeledButton : UIIcon
{
	void OnEnable()
	{
		setTappable(true);
	}

	void OnDisable()
	{
		setTappable(false);
	}

	private void setTappable(bool tappable)
	{
		UIEventListener.get(gameObject);
		GetComponent<Collider2D>().enabled = tappable;
	}
}
