using UnityEngine;

/// <summary>
/// The rows of the battle records.
/// </summary>
public class CombatRecordScrollAdder : MonoBehaviour
{
	// 첫 습격 기록 줄 (기록이 없으면 null)
	public CombatRecordDisplay getFirstItem()
	{
		DatabaseManager dbm = DatabaseManager.getRuntime();
		if (dbm.pvpAttackerRaidLogs.Count + dbm.pvpDefenderRaidLogs.Count == 0)
			return null;
		return transform.Find("CombatRecordDisplay").GetComponent<CombatRecordDisplay>();
	}
}
