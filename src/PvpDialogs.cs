using UnityEngine;

/// <summary>
/// The battle dialogs.
/// </summary>
public class PvpDialogs : MonoBehaviour
{
	public CombatModeSelectDialog combatModeSelectDialog;
	public CombatRecordDialog combatRecordDialog;
	public AernaDionSelctDialog aernaDionSelctDialog;
}
