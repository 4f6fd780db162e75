/// <summary>
/// The player's missions. Their progress is counted on the server; updateMissionProgress marks
/// it changed, so that whoever shows the missions reads it again.
/// </summary>
public class MissionCenter
{
	public enum MissionGroup { limitedConsumeSoulgem }

	public bool progressChanged;

	public void updateMissionProgress()
	{
		progressChanged = true;
	}

	public void updateMissionProgress(MissionGroup group, int amount)
	{
		updateMissionProgress();
	}
}
