/// <summary>
/// A row of the battle records.
/// </summary>
public class CombatRecordDisplay : UIIcon
{
	public UIScreenButton replayBtn;
	public UIScreenButton revengeBtn;
	public UIScreenButton tryAgainBtn;
}
