/*
 * Backs a production house's edit page: Awake links the labor scroll back to this page and
 * collects the three slot displays, and the other methods are button and drag handlers, most of
 * which open a named window through the window manager and pass their argument on.
 */
using System;
using UnityEngine;

/// <summary>
/// The edit page of a production house: the villager cards, the production slots and the
/// ability info.
/// </summary>
public class ProduceEditPage : MonoBehaviour
{
	public LaborScrollAdder scrollAdder;
	public Transform abilityInfo;
	[NonSerialized] public ProduceSlotDisplay[] slotDisplays;
	[NonSerialized] public bool isDragging;
	[NonSerialized] public PeopleInfoDisplay unlockSelectDisplay;

	void Awake()
	{
		scrollAdder.editPage = this;
		// Expects children named Slot0 to Slot2; if one is missing, Find returns null and
		// GetComponent throws.
		slotDisplays = new ProduceSlotDisplay[3];
		for (int i = 0; i < slotDisplays.Length; i++)
			slotDisplays[i] = transform.Find("Slot" + i).GetComponent<ProduceSlotDisplay>();
	}

	public void hideAbilityInfo() { abilityInfo.gameObject.SetActive(false); }
	public void startDraggingLabor(LaborInfoDisplay labor) { isDragging = true; }
	public void kickOutLabor(People people) { WindowManager.getRuntime().open("kickOutLabor", people); }
	public void onDetailBtnPressed(int peopleId) { WindowManager.getRuntime().open("peopleDetail", peopleId); }
	public void showProfessionInfo(People.Profession profession, Vector3 position) { WindowManager.getRuntime().open("professionInfo", profession); }
	public void onPressUnlockBtn() { WindowManager.getRuntime().open("unlockLabor", unlockSelectDisplay); }
	public void moveToHospital() { WindowManager.getRuntime().open("healingShrine"); }

	// 꿀이 모자람을 알림
	public void moveToApiary()
	{
		DatabaseManager dbm = DatabaseManager.getRuntime();
		// The dialog coroutine runs on the database manager, so it keeps going even if this page
		// is deactivated.
		dbm.StartCoroutine(SystemDialog.confirmDialog(dbm.localeString("dialogs", "produceArea", "notEnoughHoney")));
	}
}
