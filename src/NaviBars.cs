/// <summary>
/// The navigation bars over the village, with the slider menu.
/// </summary>
public class NaviBars : UIIcon
{
	public SLGsliderPanel slgSliderPanel;
}
