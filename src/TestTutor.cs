/// <summary>
/// 由遊戲中觸發
/// </summary>
public class TestTutor : MissionState
{
	static CoroutineUtility.Trigger launchFlag = new CoroutineUtility.Trigger();

	public TestTutor(MissionTutorialTutor executor, int taskId) : base(executor, taskId)
	{
		// The flag is static, so constructing any TestTutor clears a trigger set earlier for every
		// instance.
		launchFlag.reset();
	}

	public override bool checkExecutable {
		get {
			return launchFlag.isOn();	
		}
	}

	//Checker call by the tutor executor
	public static void checkIsExecutable()
	{
		bool isMeetcondition = true;
		if(isMeetcondition)
		{
			//Turn on the flag
			launchFlag.turnOn();
		}
	}
}
