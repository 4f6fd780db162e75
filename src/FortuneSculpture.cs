/*
 * A sculpture that lets a tribe with plus status collect the daily soul gem. Update recomputes
 * canBeCollected every frame and mirrors it to the animator. A press runs collectDailySoulgem
 * while a connecting splash is shown.
 */
using System.Collections;
using UnityEngine;

public class FortuneSculpture : MonoBehaviour {

	DatabaseManager dbManager;

	public UIGeneralHouse sculpture;
	public TextMeshEx hint;

	public bool canBeCollected { get; private set; }

	private bool isConnecting;

	Animator anim;
	int canBeCollectedHash;

	void Start () {
		dbManager = DatabaseManager.getRuntime();

		sculpture.initialize(onPress);
		hint.setText(dbManager.localeString("dialogs", "hoc", "tapToCollectSoulgem"));
		anim = GetComponent<Animator>();
		canBeCollectedHash = Animator.StringToHash("canBeCollected");
	}

	void Update() {
		canBeCollected = dbManager.tribeInfo.plus && !dbManager.tribeInfo.hocMemberInfo.isReceived;

		anim.SetBool(canBeCollectedHash, canBeCollected);
	}

	public void onPress() {
		// isConnecting stops a second press from starting another request while one is in flight.
		if (!canBeCollected || isConnecting)
			return;

		StartCoroutine(collectDailySoulgem());
	}

	IEnumerator collectDailySoulgem() {
		SystemDialog.showConnectingSplash(0f);
		isConnecting = true;
		
		bool isSuccess = false;
		yield return StartCoroutine(dbManager.harvestDailyIncome(x => isSuccess = x));
		// On failure nothing changes, so the sculpture stays collectable.
		if (isSuccess) {
			dbManager.tribeInfo.soulGem += dbManager.dailyIncomeSoulgem;
			dbManager.tribeInfo.hocMemberInfo.isReceived = true;
		}
		
		SystemDialog.hideConnectingSplash();
		isConnecting = false;
	}
}
