using UnityEngine;

/// <summary>
/// A button's sprites for its normal, pressed and disabled states.
/// </summary>
public class UIButton : MonoBehaviour
{
	public Sprite normal;
	public Sprite pressed;
	public Sprite disabled;
}
