/// <summary>
/// Picks the arena dino and shows its combat info.
/// </summary>
public class AernaDionSelctDialog : UIIcon
{
}
