using UnityEngine;

/// <summary>
/// The page of battle records.
/// </summary>
public class PvpRecordPage : MonoBehaviour
{
	public CombatRecordScrollAdder combatRecordScrollAdder;
}
