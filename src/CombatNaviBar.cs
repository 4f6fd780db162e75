using UnityEngine;

/// <summary>
/// The combat bar: combat modes, battle records and the rankings.
/// </summary>
public class CombatNaviBar : MonoBehaviour
{
	public UIScreenButton combatBtn;
	public UIScreenButton recordBtn;
	public UIScreenButton rankingBtn;
}
