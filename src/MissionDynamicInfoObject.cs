using LitJson;

/// <summary>
/// A mission of the player as the server keeps it: its task and whether it is finished.
/// </summary>
public class MissionDynamicInfoObject
{
	public int taskID;
	public bool finished;

	public MissionDynamicInfoObject(JsonData json)
	{
		taskID = JsonToValue.Int(json, "taskId", -1);
		finished = JsonToValue.Bool(json, "finished", false);
	}
}
