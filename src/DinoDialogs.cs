using UnityEngine;

/// <summary>
/// The dino dialogs.
/// </summary>
public class DinoDialogs : MonoBehaviour
{
	public WarriorSelectionDialog warriorSelectionDialog;
}
