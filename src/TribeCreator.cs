/*
 * A coroutine that builds a tribe scene. It creates a TribalManager on a new object named Managers
 * and loads the background prefab chosen by ID. Then, per InstantiateOption, it sets up a
 * different subset of people, zoos and houses and computes the left and right scene bounds. Every
 * path ends by writing tribalBoundary and the background bounds, passing the manager to
 * setTribalManager and reporting progress through the optional callback. Update then removes this
 * component.
 */
using System.Collections;
using UnityEngine;

public class TribeCreator : MonoBehaviour {
	public enum InstantiateOption {
		SLG,
		Scouting,
		PvP,
		PvPwithWater,
		DVD
	}

	public delegate void SetTribalManager(TribalManager m);

	bool jobDone;

	/// <summary>
	/// Extra distance added to the left of the last house when computing the left bound.
	/// </summary>
	public float entrance = 7.8f;

	public IEnumerator create(TribalInfoObject tribe, GuildSummaryInfoObject guildSummaryInfoObject, InstantiateOption option, int backgroundOverwrite, SetTribalManager setTribalManager, System.Action<string> createCallBack = null) {
		Vector3 origin = new Vector3();

		TribalManager tribalManager = new GameObject().AddComponent<TribalManager>();
		tribalManager.gameObject.name = "Managers";
		tribalManager.initialize(tribe, guildSummaryInfoObject);

		int backgroundID = tribe.photoID_Background;
		// When the tribe's background ID is 4, the caller's backgroundOverwrite is loaded instead.
		if (backgroundID == 4) {
			backgroundID = backgroundOverwrite;
		}

		Background background = null;
		float leftBoundary, rightBoundary;


		if (option == InstantiateOption.SLG) {
			origin = new Vector3(0f, 3.5f, 10f);
			if (createCallBack != null)
				createCallBack("Create Background");

			// The prefab path pads the ID to two digits, so 7 loads Background/Background_07.
			GameObject bg = Instantiate(Resources.Load<GameObject>("Background/Background_" + backgroundID.ToString("00")), origin, Quaternion.identity);
			background = bg.GetComponent<Background>();
			background.initialize(false, 0.1f, scale:0.1f);

			// Ground sits 3.5 below the origin, which gives 0 for an origin y of 3.5.
			tribalManager.ground = origin.y - 3.5f;
			tribalManager.background = background;

			if (createCallBack != null)
				createCallBack("Create People");

			// generate people
			tribalManager.peopleManager.initialize(tribalManager);

			if (createCallBack != null)
				createCallBack("Create Dino Zoo");

			// Zoo setup is awaited before houses are built. The SLG-only managers are added after
			// both exist.
			yield return StartCoroutine(tribalManager.zooManager.initialize(tribalManager));

			if (createCallBack != null)
				createCallBack("Create House");

			tribalManager.houseManager.initialize(tribalManager, option);

			if (createCallBack != null)
				createCallBack("Create Tribal");
			tribalManager.gameObject.AddComponent<SLGpeopleManager>().initialize(tribalManager);
			tribalManager.gameObject.AddComponent<SLGHouseManager>().initialize(tribalManager);
			tribalManager.gameObject.AddComponent<SLGtribalManager>().initialize(tribalManager);

			var isHouseExpandable = tribalManager.houseManager.isExpandable();
			var isZooExpandable = tribalManager.zooManager.isExpandable();
			// Example: last house at x -20, expandable houses and entrance 7.8 give -20 - 6.8 -
			// 7.8 = -34.6.
			leftBoundary = tribalManager.houseManager.getLastHousePosition().x - 3.4f * (isHouseExpandable ? 2 : 1) - entrance;
			// The right bound is the position after the last zoo, plus a full or half zooWidth,
			// plus 8.
			rightBoundary = ZooManager.getPositionX(tribe.dinoZoos.Count + 1) + ZooManager.zooWidth * (isZooExpandable ? 1 : 0.5f) + 8f;
		} else if (option == InstantiateOption.Scouting) {
			// Scouting uses an origin 100 units higher than every other option.
			origin = new Vector3(0f, 103.5f, 10f);

			if (createCallBack != null)
				createCallBack("Create Background");
			
			GameObject bg = Instantiate(Resources.Load<GameObject>("Background/Background_" + backgroundID.ToString("00")), origin, Quaternion.identity);
			background = bg.GetComponent<Background>();
			background.initialize(false, 0.1f, scale:0.1f);

			tribalManager.gameObject.name = "ScoutingTribe";
			tribalManager.ground = origin.y - 3.5f;
			tribalManager.background = background;
			
			if (createCallBack != null)
				createCallBack("Create People");

			tribalManager.peopleManager.initialize(tribalManager);

			if (createCallBack != null)
				createCallBack("Create House");
			
			tribalManager.houseManager.initialize(tribalManager, option);

			leftBoundary = tribalManager.houseManager.getLastHousePosition().x;
			rightBoundary = 0f;

			// Waits one frame before creating the tower damage animations.
			yield return null;
			tribalManager.houseManager.creatAllTowerDamagedAnime();
		} else if (option == InstantiateOption.DVD) {
			origin = new Vector3(0f, 3.5f, 10f);

			if (createCallBack != null)
				createCallBack("Create Background");

			GameObject bg = Instantiate(Resources.Load<GameObject>("Background/Background_" + backgroundID.ToString("00")), origin, Quaternion.identity);
			background = bg.GetComponent<Background>();
			background.initialize(false, 0.1f, scale:0.1f);
			
			tribalManager.ground = origin.y - 3.5f;
			tribalManager.background = background;
			
			// The DVD option builds no people or houses, and its left bound uses a single house
			// width.
			leftBoundary = -HouseManager.houseWidth - entrance;
			rightBoundary = 0f;
		} else {
			origin = new Vector3(0f, 3.5f, 10f);

			if (createCallBack != null)
				createCallBack("Create Background");

			var bg = Instantiate(Resources.Load<GameObject>("Background/Background_" + backgroundID.ToString("00")), origin, Quaternion.identity);
			background = bg.GetComponent<Background>();
			// Water is enabled only for PvPwithWater.
			background.initialize(option == InstantiateOption.PvPwithWater, 0.1f, scale:0.1f);

			tribalManager.ground = origin.y - 3.5f;
			tribalManager.background = background;

			if (createCallBack != null)
				createCallBack("Create People");

			// generate people
			tribalManager.peopleManager.initialize(tribalManager);

			if (createCallBack != null)
				createCallBack("Create House");
			
			tribalManager.houseManager.initialize(tribalManager, option);
			leftBoundary = tribalManager.houseManager.getLastHousePosition().x - HouseManager.houseWidth - entrance;
			rightBoundary = 0f;
		}


		// Boundary
		float ground = origin.y - 1.5f;
		tribalManager.tribalBoundary = Rect.MinMaxRect(leftBoundary, ground, rightBoundary, ground);
		// The background bounds reach one screen width past the tribe bounds on each side.
		background.tribeLeftBound = leftBoundary - CameraControl.screenBoundary.width;
		background.tribeRightBound = rightBoundary + CameraControl.screenBoundary.width;

        tribalManager.background = background;
		CameraControl.getRuntime().wind = tribalManager.weatherCtrl.GetComponent<Wind>();

		// This flag lets Update destroy the component on the next frame.
		jobDone = true;

		setTribalManager (tribalManager);

		if (createCallBack != null)
			createCallBack (" ");
	}

	void Update() {
		if (jobDone)
			Destroy(this);
	}
}
