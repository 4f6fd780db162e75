using UnityEngine;

/// <summary>
/// A dino zoo's dialog: the dino's stamina, feeding and its warriors.
/// </summary>
public class ZooEditDialog : UIIcon
{
	public DinoFeedPanel feedPanel;
	public Transform staminaBar;
	public Transform stamina;
	public UIScreenButton warriorEdit;
}
