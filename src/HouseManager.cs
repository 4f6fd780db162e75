/*
 * Builds a game object for each building of the tribe from a prefab chosen by its type. It wires
 * the typed components to their dialogs, then places the chief's house, the stop sign and, in the
 * player's own village, the fortune sculpture. Positions come from getPositionX, so larger
 * position ids lie further left. The houses dictionary links each server record to its object, and
 * getLastHousePosition and destroy both work from it. destroy removes the objects initialize made.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tribe's buildings in the village: each house at its position, left of the chief's house,
/// which stands at 0 with the fortune sculpture beside it.
/// </summary>
public class HouseManager : MonoBehaviour
{
	public const float houseWidth = 6.8f;

	private TribalManager tribalManager;

	public Dictionary<HouseDynamicInfoObject, GameObject> houses = new Dictionary<HouseDynamicInfoObject, GameObject>();
	public GatheringCamp gatheringCamp;
	public Farmhouse farmhouse;
	public Apiary apiary;
	public Barrack barrack;
	public List<Tower> towers = new List<Tower>();
	public StopSign stopSign;
	public HouseOfChiefs houseOfChiefs;

	public static float getPositionX(int positionID)
	{
		// Example: position id 2 gives -13.6, and id 0 gives 0, where the chief's house stands.
		return -houseWidth * positionID;
	}

	public void initialize(TribalManager tribalManager, TribeCreator.InstantiateOption option)
	{
		this.tribalManager = tribalManager;
		foreach (HouseDynamicInfoObject info in tribalManager.tribe.houses) {
			// The prefab name pads the type to two digits, so type 3 loads Houses/House_03.
			GameObject house = Instantiate(Resources.Load<GameObject>("Houses/House_" + info.type.ToString("00")), new Vector3(getPositionX(info.positionID), tribalManager.ground), Quaternion.identity);
			houses[info] = house;
			HouseDialogs dialogs = WindowManager.getRuntime().houseDialogs;
			// Types 1 to 4 all become towers. A type outside the cases here is still placed and
			// kept in houses, but gets no component set up.
			if (info.type >= 1 && info.type <= 4)
				towers.Add(setUp<Tower>(house, info, dialogs.towerRepairDialog));
			else if (info.type == 10)
				barrack = setUp<Barrack>(house, info, dialogs.barrackDialog);
			else if (info.type == 11)
				farmhouse = setUp<Farmhouse>(house, info, dialogs.produceHouseDialog);
			else if (info.type == 12)	// 채집 캠프
				gatheringCamp = setUp<GatheringCamp>(house, info, dialogs.produceHouseDialog);
			else if (info.type == 13)
				apiary = setUp<Apiary>(house, info, dialogs.produceHouseDialog);
		}

		// 공사 미션이 열려 있는 동안은 공사 중인 족장의 집
		if (tribalManager.dbManager.missionCenter.isHOCconstructionCompleted())
			houseOfChiefs = Instantiate(Resources.Load<HOCavatar>("Houses/HouseOfChiefs"), new Vector3(0f, tribalManager.ground), Quaternion.identity);
		else
			houseOfChiefs = Instantiate(Resources.Load<HOCconstruction>("Houses/HOCconstruction"), new Vector3(0f, tribalManager.ground), Quaternion.identity);
		// Placed one house width left of the leftmost building, so houseOfChiefs must exist first:
		// the search starts from it.
		stopSign = Instantiate(Resources.Load<StopSign>("Houses/StopSign"), getLastHousePosition() + Vector3.left * houseWidth, Quaternion.identity);
		// 하루 소울젬은 플레이어 자신의 마을에서만
		if (option == TribeCreator.InstantiateOption.SLG) {
			// Made a child of the chief's house, so destroying that house also removes it.
			FortuneSculpture sculpture = Instantiate(Resources.Load<FortuneSculpture>("Houses/FortuneSculpture"), houseOfChiefs.transform);
			sculpture.transform.localPosition = Vector3.right * houseWidth / 2;
		}
		houseOfChiefs.initialize(tribalManager);
	}

	// 누르면 그 집의 창
	private T setUp<T>(GameObject house, HouseDynamicInfoObject info, UIIcon dialog) where T : SLGhouse
	{
		// The prefab must carry a T component; otherwise building is null and the next line
		// throws.
		T building = house.GetComponent<T>();
		building.dynamicData = info;
		building.dialog = dialog;
		building.initialize(delegate { WindowManager.getRuntime().show(dialog); });
		return building;
	}

	/// <summary>
	/// True while the tribe has fewer houses than the highest level allows.
	/// </summary>
	public bool isExpandable()
	{
		DatabaseManager dbManager = tribalManager.dbManager;
		return TribalInfoObject.houseCount(tribalManager.tribe) < dbManager.topBuildLimit.house;
	}

	public Vector3 getLastHousePosition()
	{
		// Starts at the chief's house, so with no houses the chief's house position is returned.
		Vector3 last = houseOfChiefs.transform.position;
		foreach (GameObject house in houses.Values)
			if (house.transform.position.x < last.x)
				last = house.transform.position;
		return last;
	}

	// 방어탑(1~4)마다 부서진 모습
	public void creatAllTowerDamagedAnime()
	{
		foreach (KeyValuePair<HouseDynamicInfoObject, GameObject> house in houses)
			if (house.Key.type >= 1 && house.Key.type <= 4)
				Instantiate(Resources.Load<GameObject>("Animations/TowerDamaged"), house.Value.transform);
	}

	public void destroy()
	{
		foreach (GameObject house in houses.Values)
			Destroy(house);
		houses.Clear();
		Destroy(houseOfChiefs.gameObject);
		Destroy(stopSign.gameObject);
	}
}
