/// <summary>
/// The arena's dialog: the attacking and defending dinos.
/// </summary>
public class ArenaEditDialog : UIIcon
{
}
