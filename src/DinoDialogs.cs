using UnityEngine;

/// <summary>
/// The dino dialogs; of their screens only the warrior selection is in a file, and the entries
/// that others open.
/// </summary>
public class DinoDialogs : MonoBehaviour
{
	public enum DinoDialogEntry { runeEdit, itemEdit, soulEquip, warriorEdit }

	public WarriorSelectionDialog warriorSelectionDialog;
}
