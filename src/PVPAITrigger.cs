/// <summary>
/// Gates a condition behind a cooldown: update adds elapsed time, and once that reaches cdTime,
/// isTrigger resets the timer and evaluates the condition.
/// </summary>
public class PVPAITrigger
{

	public PVPAICondition condition;
	public float cdTime = 0f;
	private float timer = 0f;
	private bool isInCDTime = false;

	public PVPAITrigger()
	{
	}

	public void update(float time)
	{
		timer += time;
		if(timer < cdTime)
		{
			isInCDTime = true;
		}
		else
		{
			isInCDTime = false;
		}
	}

	public bool isTrigger()
	{
		if(isInCDTime)
		{
			return false;
		}
		timer = 0f;
		return condition.checkComplete();
	}

}
