using System;
using System.Collections;

[APItype.InformServerWithACK]
public static class DBCharvestDailyIncomeExt
{
	/// <summary>
	/// Collects the day's soul gems of a plus tribe; the caller adds them when the callback gets
	/// true. A refusal shows its dialog first.
	/// </summary>
	public static IEnumerator harvestDailyIncome(this DatabaseManager dbm, Action<bool> isSuccess)
	{
		return dbm.commandQueue.pushAndWait(new DBCharvestDailyIncome(dbm), isSuccess);
	}
}

public class DBCharvestDailyIncome : DBCommandBase
{
	public DBCharvestDailyIncome(DatabaseManager dbm) : base(dbm)
	{
		priority = tribalOptPriority;
		targetAPI = "HocAction/harvestDailyIncome";
		apiDebugCode = "HVDI";
	}
}
