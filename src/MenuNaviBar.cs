using UnityEngine;

/// <summary>
/// The menu bar: the main menu button.
/// </summary>
public class MenuNaviBar : MonoBehaviour
{
	public UIScreenButton menuBtn;
}
