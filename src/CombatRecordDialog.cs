/// <summary>
/// The battle records, with the record type tabs and the attacker and defender filters.
/// </summary>
public class CombatRecordDialog : UIIcon
{
	public UIScreenButton raidBtn;
	public UIScreenButton rankBtn;
	public UIScreenButton arenaBtn;
	public UIScreenButton attackerBtn;
	public UIScreenButton defenderBtn;
	public PvpRecordPage pvpRecordPage;

	// 열 때 기록을 다시 읽음
	public override void show()
	{
		base.show();
		DatabaseManager dbm = DatabaseManager.getRuntime();
		dbm.StartCoroutine(dbm.readPvpLogList());
	}
}
