/// <summary>
/// The barrack's dialog: its soldiers.
/// </summary>
public class BarrackDialog : UIIcon
{
	public SoldierScrollAdder scrollAdder;
}
