/// <summary>
/// Tutorial state of task 545: the arena page of the market.
/// </summary>
public class ArenaMarketTutor : MissionState
{
	public ArenaMarketTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		tutorProcess = executor.arenaMarketTutor(this);
	}
}
