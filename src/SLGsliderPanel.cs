using UnityEngine;

/// <summary>
/// The village's slider menu: the combat bar and the menu bar.
/// </summary>
public class SLGsliderPanel : MonoBehaviour
{
	public SliderPanel sliderPanel;
	public CombatNaviBar combatNaviBar;
	public MenuNaviBar menuNaviBar;
}
