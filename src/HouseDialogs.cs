using UnityEngine;

/// <summary>
/// The dialogs of the village's buildings.
/// </summary>
public class HouseDialogs : MonoBehaviour
{
	public UIIcon houseNaviBar;
	public ZooEditDialog zooEditDlg;
	public ProduceHouseDialog produceHouseDialog;
	public BarrackDialog barrackDialog;
	public TowerRepairDialog towerRepairDialog;
	public ArenaEditDialog arenaEditDlg;
}
