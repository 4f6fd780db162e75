/// <summary>
/// The market, with its pages.
/// </summary>
public class MarketDialog : UIIcon
{
	public UIScreenButton marketPageBtn3;
	public UIIcon marketPage;
}
