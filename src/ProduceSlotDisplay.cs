using System;

/// <summary>
/// A production slot of the edit page.
/// </summary>
public class ProduceSlotDisplay : UIIcon
{
	[NonSerialized] public int produceId;

	public bool isIdling()
	{
		return !DatabaseManager.getRuntime().tribeInfo.produceDataList.ContainsKey(produceId);
	}
}
