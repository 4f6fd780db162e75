/// <summary>
/// A soldier's card in the barrack.
/// </summary>
public class SoldierInfoDisplay : UIIcon
{
}
