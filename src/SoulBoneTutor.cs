/// <summary>
/// Tutorial state of task 544: turning the reward's soul-bone items into soul bones.
/// </summary>
public class SoulBoneTutor : MissionState
{
	public SoulBoneTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.soulBoneTutor01(this);
	}
}
