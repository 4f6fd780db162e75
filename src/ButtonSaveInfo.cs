/// <summary>
/// One press of a battle button: its type, the battle frame it came in and its value.
/// </summary>
public class ButtonSaveInfo
{
	// 누를 수 있는 것 (PVPAIController.ActionType과 같은 순서)
	public enum ButtonSaveType
	{
		Soldier_01,
		Soldier_02,
		Skill,
		Soldier_Retreat
	}

	public int bType;
	public int bPT;
	public int bV;

	public ButtonSaveInfo(ButtonSaveType type, int pressTime, int value)
	{
		bType = (int)type;
		bPT = pressTime;
		bV = value;
	}
}
