/*
 * Shows a sign for building another dinosaur zoo. Each frame it polls wood, stone and tribal
 * level, and it redraws only when one of them changes. initialize must run first, because Update
 * does nothing until dbManager is set. updateInfo puts the sign in one of three states: hidden
 * when the zoo cap is reached and no later level raises it, buildable with a resource panel, or
 * locked with a label naming the level that unlocks more zoos. A tap or long press starts
 * buildZoo, which pans the camera, checks resources, asks for confirmation and then has ZooManager
 * build.
 */
using UnityEngine;
using System.Collections;

public class BuildZooSign : MonoBehaviour {
	private DatabaseManager dbManager;
	private WindowManager windowManager;
	private TribalManager tribalManager;
	private ZooManager zooManager;

	public SpriteRenderer sign;
	public TextMeshEx titleLbl;
	public TextMeshEx levelRequireLbl;
	public UIIcon resourcePanel;
	public UILabel curWoodLbl;
	public UILabel curStoneLbl;
	public UILabel reqWoodLbl;
	public UILabel reqStoneLbl;
	public Transform avatar;

	/// <summary>
	/// These start at -1 so the first Update after initialize differs from any non-negative stored
	/// value and calls updateInfo.
	/// </summary>
	private int prvWood = -1;
	private int prvStone = -1;
	private int prvTribalLv = -1;

	/// <summary>
	/// Set by updateInfo. build acts only while this is true, so taps on the locked state are
	/// ignored.
	/// </summary>
	private bool isAvailable;

	public void initialize(TribalManager tribalManager) {
		dbManager = DatabaseManager.getRuntime();
		windowManager = WindowManager.getRuntime();

		this.tribalManager = tribalManager;
		this.zooManager = tribalManager.zooManager;

		// set titleLbl
		titleLbl.setText(dbManager.localeString("dialogs", "tribel", "expansionZoo"));

		resourcePanel.transform.Find("HaveRes/HaveResText").GetComponent<TextMeshEx>().setText(dbManager.localeString("dialogs", "peopleInfo", "haveRes"));
		resourcePanel.transform.Find("NeedRes/NeedResText").GetComponent<TextMeshEx>().setText(dbManager.localeString("dialogs", "peopleInfo", "costRes"));
		GetComponent<HouseBumper>().initialize(transform);

		var eventListener = GetComponent<UIEventListener>();
		eventListener.OnTapDelegateList += build;
		eventListener.OnPressEndDelegateList += build;
	}

	void Update() {
		if (dbManager == null)
			return;

		if (dbManager.tribeInfo.wood != prvWood || dbManager.tribeInfo.stone != prvStone || dbManager.tribeInfo.tribalLevel != prvTribalLv) {
			prvWood = dbManager.tribeInfo.wood;
			prvStone = dbManager.tribeInfo.stone;
			prvTribalLv = dbManager.tribeInfo.tribalLevel;
			updateInfo();
		}
	}

	public void updateInfo() {
		var tribalLv = dbManager.tribeInfo.tribalLevel;
		var curZooCount = zooManager.zoos.Count;
		// buildLimit is keyed by tribal level, and its dinoZoo field is the zoo cap at that level.
		var maxZooCountByCurLevel = dbManager.buildLimit[tribalLv].dinoZoo;
		var nextBuildLimitLevel = getNextBuildLimitLevel();
		// The zoo cost is read from houseSettings entry 7, level 1, the same entry buildZoo reads.
		var requiredWood = dbManager.houseSettings[7][1].requiredWood;
		var requiredStone = dbManager.houseSettings[7][1].requiredStone;

		// The sign hides only when the count equals the cap and no higher cap exists. A count
		// above the cap falls through to the locked branch instead.
		if (curZooCount == maxZooCountByCurLevel && nextBuildLimitLevel < 0) {
			hide();
		}
		else if (curZooCount < maxZooCountByCurLevel) {
			GetComponent<Collider2D>().enabled = true;
			avatar.GetComponent<Renderer>().enabled = true;
			sign.enabled = true;
			this.isAvailable = true;

			levelRequireLbl.GetComponent<Renderer>().enabled = false;

			curWoodLbl.textEx = dbManager.tribeInfo.wood.ToString("0");
			curStoneLbl.textEx = dbManager.tribeInfo.stone.ToString("0");
			reqWoodLbl.textEx = requiredWood.ToString("0");
			// A required amount turns red when the tribe holds less than it, and otherwise uses
			// that currency's normal color.
			reqWoodLbl.color  = dbManager.tribeInfo.wood < requiredWood ? new Color(0.73f, 0f, 0.08f) : dbManager.getCurrencyColor(DatabaseManager.ItemType.wood);
			reqStoneLbl.textEx = requiredStone.ToString("0");
			reqStoneLbl.color  = dbManager.tribeInfo.stone < requiredStone ? new Color(0.73f, 0f, 0.08f) : dbManager.getCurrencyColor(DatabaseManager.ItemType.stone);

			resourcePanel.show();
		}
		else {
			GetComponent<Collider2D>().enabled = true;
			avatar.GetComponent<Renderer>().enabled = true;
			sign.enabled = true;
			this.isAvailable = false;
			// The format argument is the first level whose cap is higher than the current one.
			levelRequireLbl.setText(string.Format(dbManager.localeString("dialogs", "tribe", "unlockTribeLevel2"), nextBuildLimitLevel));
			levelRequireLbl.GetComponent<Renderer>().enabled = true;

			resourcePanel.hide();
		}
		
	}

	/// <summary>
	/// Walks levels upward from the current one. It stops with -1 when buildLimit has no entry, or
	/// returns the level whose dinoZoo exceeds the current cap. Example: at level 3 with cap 2,
	/// where level 4 has cap 2 and level 5 has cap 3, it returns 5. If level 5 were missing, it
	/// returns -1.
	/// </summary>
	private int getNextBuildLimitLevel() {
		var tribalLv = dbManager.tribeInfo.tribalLevel;
		var curMaxZooCount = dbManager.buildLimit[tribalLv].dinoZoo;
		var nextLv = tribalLv + 1;
		
		while (true) {
			// Levels must be contiguous, because the first gap ends the search with -1.
			if (!dbManager.buildLimit.ContainsKey(nextLv)) {
				nextLv = -1;
				break;
			}
			if (dbManager.buildLimit[nextLv].dinoZoo > curMaxZooCount) {
				break;
			}
			nextLv += 1;
		}

		return nextLv;
	}

	/// <summary>
	/// Unlike the visible branches of updateInfo, this also turns off the title renderer, and it
	/// disables the collider so the sign can't be tapped.
	/// </summary>
	public void hide() {
		GetComponent<Collider2D>().enabled = false;
		avatar.GetComponent<Renderer>().enabled = false;
		sign.enabled = false;

		titleLbl.GetComponent<Renderer>().enabled = false;
		levelRequireLbl.GetComponent<Renderer>().enabled = false;

		resourcePanel.hide();
	}

	/// <summary>
	/// Tap and press-end are both hooked to this; CameraControl sends one of them per gesture, so a
	/// tap or a long press starts buildZoo once.
	/// </summary>
	public void build(GameObject go) {
		if (isAvailable) {
			StartCoroutine(buildZoo());
		}
	}

	/// <summary>
	/// Waits out the camera pan's ETA before showing any dialog. Only a dialog result of 1 lets the
	/// build continue.
	/// </summary>
	System.Collections.IEnumerator buildZoo() {
		var eta = tribalManager.cameraCtrl.moveTo(transform.position);
		if (eta > 0f)
			yield return new WaitForSeconds(eta);

		var requiredWood = dbManager.houseSettings[7][1].requiredWood;
		var requiredStone = dbManager.houseSettings[7][1].requiredStone;


		var dialogResult = -1;
		// Resources are checked again at tap time, because isAvailable reflects only the zoo cap.
		if (dbManager.tribeInfo.wood < requiredWood || dbManager.tribeInfo.stone < requiredStone) {
			// Yes opens the gathering camp's house dialog. Either way, the build is abandoned.
			yield return StartCoroutine(SystemDialog.yesNoDialog(dbManager.localeString("dialogs", "tower", "repair", "notEnough"), result => dialogResult = result));
			if (dialogResult == 1) {
				windowManager.open("houseDialogs", tribalManager.houseManager.gatheringCamp);
			}
			yield break;
		} else {
			// The format receives wood first, then stone.
			yield return StartCoroutine(SystemDialog.yesNoDialog(string.Format(dbManager.localeString("dialogs", "tribel", "confirmExpansionZoo"), requiredWood, requiredStone), result => dialogResult = result));
		}

		if (dialogResult != 1)
			yield break;

		// build zoo
		yield return StartCoroutine(zooManager.startBuilding());

		// move camera to new zoo
		if (zooManager.isExpandable()) {
			// Multiplying by Vector2.right keeps only x and zeroes y.
			CameraControl.getRuntime().moveTo(transform.position.x * Vector2.right);
		} else {
			CameraControl.getRuntime().moveTo(zooManager.getPosition(zooManager.zoos.Count).x * Vector2.right);
		}
	}
}
