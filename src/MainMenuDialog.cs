using UnityEngine;

/// <summary>
/// The main menu.
/// </summary>
public class MainMenuDialog : UIIcon
{
	public Transform market;
}
