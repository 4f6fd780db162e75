/// <summary>
/// Asks to spend soul gems.
/// </summary>
public class ConfirmSpendSoulgemDialog : UIIcon
{
}
