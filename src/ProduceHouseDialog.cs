/// <summary>
/// A production house's dialog, with its edit page.
/// </summary>
public class ProduceHouseDialog : UIIcon
{
	public ProduceEditPage editPage;
}
