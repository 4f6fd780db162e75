/*
 * Owns the per-tribe managers and the shared layout state (boundary rect, ground, background) that
 * other components read through it. initialize must run before the managers or weatherCtrl are
 * used: it adds PeopleManager, HouseManager and ZooManager to this object and parents a weather
 * controller under it. expandSpace and expandZoo widen tribalBoundary to the left or right, push
 * the matching background bound, update the camera's mouse boundary and shift scene objects found
 * by clone name. destroy tears down the three managers, then the background, then this object.
 */
using UnityEngine;

public class TribalManager : MonoBehaviour {
	public DatabaseManager dbManager { get; private set; }
	public PeopleManager peopleManager { get; private set; }
	public HouseManager houseManager { get; private set; }
	public ZooManager zooManager { get; private set; }
	public CameraControl cameraCtrl { get; set; }
	public Background background { get; set; }
	public Transform weatherCtrl { get; set; }
	public TribalInfoObject tribe { get; set; }
	public GuildSummaryInfoObject guildsummaryInfo { get; set; }
	public Rect tribalBoundary { get; set; }
	public float ground { get; set; }

	public void initialize(TribalInfoObject tribe, GuildSummaryInfoObject guildsummaryInfo) {
		this.tribe = tribe;
		this.guildsummaryInfo = guildsummaryInfo;

		dbManager = DatabaseManager.getRuntime();
		peopleManager = gameObject.AddComponent<PeopleManager>();
		houseManager = gameObject.AddComponent<HouseManager>();
		zooManager = gameObject.AddComponent<ZooManager>();
		cameraCtrl = CameraControl.getRuntime();
		weatherCtrl = Instantiate(Resources.Load<Transform>("Background/WeatherController"));
		weatherCtrl.parent = transform;
	}

	public void gainExp(DatabaseManager.EventType eventType) {
		// eventExp is indexed by the enum's integer value.
		tribe.tribalExp += dbManager.eventExp[(int)eventType];
	}

	/** Expand Space */
	public void expandSpace() {
		// Widens leftward by 3.4: xMin drops by 3.4 and width grows by the same amount, so xMax
		// stays put.
		tribalBoundary = new Rect(tribalBoundary.xMin - 3.4f, tribalBoundary.yMin, tribalBoundary.width + 3.4f, tribalBoundary.height);
		background.tribeLeftBound -= 3.4f;
		cameraCtrl.mouseBoundary = tribalBoundary;

		// guild sign
		var signObj = GameObject.Find("GuildSign(Clone)");
		if (signObj != null) {
			signObj.transform.position += Vector3.left * 3.4f;
		}

		// frontgate
		var frontgateObj = GameObject.Find("Frontgate(Clone)");
		if (frontgateObj != null) {
			frontgateObj.transform.position += Vector3.left * 3.4f;
		}

		// stop sign
		var stopSignObj = GameObject.Find("StopSign(Clone)");
		if (stopSignObj != null) {
			stopSignObj.transform.position += Vector3.left * 3.4f;
		}

		// post office
		var postOfficeObj = GameObject.Find("PostOffice(Clone)");
		if (postOfficeObj != null) {
			postOfficeObj.transform.position += Vector3.left * 3.4f;
		}

		// expandSign
		var expandSignObj = GameObject.Find("ExpandSign(Clone)");
		if (expandSignObj != null) {
			expandSignObj.transform.position += Vector3.left * 3.4f;
		}

		// people manager
		var peopleMan = GetComponent<SLGpeopleManager>();
		if (peopleMan != null) {
			peopleMan.expandSpace();
		}
	}

	/** Expand Zoo */
	public void expandZoo() {
		var isExpandable = zooManager.isExpandable();

		// Adds a full zooWidth while more zoos can follow, or half of it when none can. For
		// example, a zooWidth of 10 adds 10 or 5.
		tribalBoundary = new Rect(tribalBoundary.xMin, tribalBoundary.yMin, tribalBoundary.width + ZooManager.zooWidth * (isExpandable ? 1 : 0.5f), tribalBoundary.height);
		background.tribeRightBound += ZooManager.zooWidth * (isExpandable ? 1 : 0.5f);
		cameraCtrl.mouseBoundary = tribalBoundary;

		// buildzoo sign
		var buildZooSignObj = GameObject.Find("BuildZooSign(Clone)");
		if (buildZooSignObj != null) {
			if (isExpandable) {
				buildZooSignObj.transform.position += Vector3.right * ZooManager.zooWidth;
			} else {
				// When no further zoo is possible, the build sign is destroyed instead of moved.
				Destroy(buildZooSignObj);
			}
		}

		// zoo's arena
		var zooArenaObj = GameObject.Find("Arena");

		if (zooArenaObj != null) {
			var zoo = zooArenaObj.GetComponent<Zoo>();

			if (isExpandable) {
				zooArenaObj.transform.position += Vector3.right * ZooManager.zooWidth;

				// defendDino is moved only when dino is set.
				if (zoo.dino != null) {
					zoo.dino.transform.position += Vector3.right * ZooManager.zooWidth;
					zoo.defendDino.transform.position += Vector3.right * ZooManager.zooWidth;
				}
			} else {
				// In the non-expandable case the arena, its dinos and the backdoor move a fixed 5
				// units rather than zooWidth.
				zooArenaObj.transform.position += Vector3.right * 5f;

				if (zoo.dino != null) {
					zoo.dino.transform.position += Vector3.right * 5f;
					zoo.defendDino.transform.position += Vector3.right * 5f;
				}
			}
		}

		// backdoor
		var backdoorObj = GameObject.Find("Backdoor(Clone)");
		if (backdoorObj != null) {
			if (isExpandable) {
				backdoorObj.transform.position += Vector3.right * ZooManager.zooWidth;
			} else {
				backdoorObj.transform.position += Vector3.right * 5f;
			}
			GetComponent<SLGpeopleManager>().resetBackpackerPosition();
		}

		// NationWarTower
		var nationWarTower = GameObject.Find("NationWarTower(Clone)");
		if (nationWarTower != null) {
			// The tower is placed 7 units to the right of the backdoor's new position.
			nationWarTower.transform.position = backdoorObj.transform.position + Vector3.right * 7f;
		}
	}

	public DinoDynamicInfoObject getDinoByPeopleId(int peopleId) {
		foreach (var dino in tribe.dinos) {
			// List.Find returns the first matching id, or 0 when none matches, so the > 0 test
			// counts only positive ids as found.
			if (dino.equipPeopleIds.Find(x => x == peopleId) > 0) {
				return dino;
			}
		}

		return null;
	}

	public void destroy() {
		peopleManager.destroy();
		houseManager.destroy();
		zooManager.destroy();

		Destroy(background.gameObject);
		Destroy(gameObject);
	}
}
