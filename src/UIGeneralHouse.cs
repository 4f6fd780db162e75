using System;
using UnityEngine;

/// <summary>
/// A village building that does one thing when tapped or pressed.
/// </summary>
public class UIGeneralHouse : MonoBehaviour
{
	private Action onPress;

	public void initialize(Action onPress)
	{
		this.onPress = onPress;
		UIEventListener listener = UIEventListener.get(gameObject);
		listener.OnTapDelegateList += press;
		listener.OnPressEndDelegateList += press;
	}

	private void press(GameObject go)
	{
		onPress();
	}
}
