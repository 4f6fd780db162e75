/*
 * Scripted tutorial sequences for the tribe base. Each one blocks input, hides the navigation
 * bars, harvests all ghostfire and plays cutscenes. It then highlights a target, places a pointer
 * and polls every frame until the player performs the expected UI action, before cleaning up and
 * closing the teaching task through DBCcloseTeachingTaskExt. The blocker, the click and drag
 * pointers, the instruction panel and cameraCtrl.mouseLock are shared by all sequences, so each
 * sequence must undo what it turns on. gatheringCampTutor01 marks task 536 as continuous, and
 * gatheringCampTutor02 reads that flag to skip its intro cutscene and pick the shorter follow-up
 * dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using cocosUtils;

public partial class MissionTutorialTutor : MonoBehaviour {

	#region startup tutors
	/// <summary>
	/// When task 2 is already done, this only closes the task. Otherwise it runs the full sequence,
	/// which splits on needHealVillager: if false, the player is guided out of the barrack, into
	/// the zoo's warrior editor, and made to drag the first villager into slot 1; if true, a single
	/// cutscene is played instead. Both branches end with the same closing cutscene and cleanup.
	/// </summary>
	public IEnumerator equipSoliderTutor2 (EquipSoldierTutor tutor) {
		if (tutor.isTask2Done) {
			// Waited on here because nothing else runs on this route.
			yield return StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
		} else {
			enableBlocker (-7.9f);

			windowManager.hideNaviBars ();

			harvestAllGhostfire ();

			CutscenePlayer cutscenePlayer = getCutscenePlayer ();
			// Pushes Maya at the watchtower 50 units forward along z, behind the cutscene layer,
			// so she does not appear twice while her cutscene actor is shown; she is put back at
			// the end.
			tribalManager.zooManager.dinoLab.transform.Find ("Watchtower/Maya").localPosition += Vector3.forward * 50;

			cameraCtrl.mouseLock = true;

			var barrack = tribalManager.houseManager.barrack;
			// The camera moves first because every cutscene and actor position below is derived
			// from the camera's x.
			yield return StartCoroutine (moveCameraTo (new Vector2 (barrack.transform.position.x, 2)));

			yield return cutscenePlayer.play (dbManager.cutscenes ["EquipSoldierTutor2-1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
			CutsceneActor maya = cutscenePlayer.actors ["Maya"];
			// Actors are placed at the cutscene origin (camera x, 2.1, -4) plus an anchor's local
			// offset. For example, with camera x 10 and anchor 3 at local (1, 0, 0), Maya lands at
			// (11, 2.1, -4).
			maya.transform.position = new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4) + cutscenePlayer.positionAnchors [3].localPosition;
			highlight (maya.transform, -8.1f);

			CutsceneActor keen = cutscenePlayer.actors ["Keen"];
			keen.transform.position = new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4) + cutscenePlayer.positionAnchors [0].localPosition;
			highlight (keen.transform, -8.1f);

			cameraCtrl.showFilter (-5f);
			highlight (barrack.transform, -8f);
			clickPointer.position = new Vector3 (barrack.transform.position.x, -0.3f, -8.5f);
			instructionText.setText (dbManager.localeString ("tutorial", "barrack"));
			instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;
			// Any window counts here, not only the barrack dialog, so the wait ends as soon as one
			// is showing.
			while (!windowManager.isShowing ()) {
				yield return null;
			}

			unHighlight (barrack.transform, maya.transform, keen.transform);
			hideItems (clickPointer, instructionPanel, maya.transform, keen.transform);

			if (!tutor.needHealVillager) {
				yield return cutscenePlayer.play (dbManager.cutscenes ["EquipSoldierTutor2-2-1-1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
				var exitBtn = windowManager.houseDialogs.barrackDialog.transform.Find ("ButtonCancel");
				enableBlocker (-7.9f);


				highlight (exitBtn, -8f);
				clickPointer.position = exitBtn.position + new Vector3 (0.2f, -0.56f, -0.1f);
					
				// Waits until no window is showing, that is, until the barrack dialog has been
				// closed.
				while (windowManager.isShowing ()) {
					yield return null;
				}

				unHighlight (exitBtn);
				hideItems (clickPointer);
				// The navigation bars are hidden again once the dialog has closed.
				windowManager.hideNaviBars ();

				var zoo = tutor.zoo;
				yield return StartCoroutine (moveCameraTo (new Vector2 (zoo.transform.position.x, 2)));
				cameraCtrl.showFilter (-5f);
				highlight (zoo.transform, -8f);
				highlight (zoo.dino.transform, -8f);
				clickPointer.position = new Vector3 (zoo.transform.position.x, -0.3f, zoo.transform.position.z - 1);
				instructionText.setText (dbManager.localeString ("tutorial", "zoo"));

				instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;
				while (!windowManager.isShowing ()) {
					yield return null;
				}	

				unHighlight (zoo.transform, zoo.dino.transform);
				hideItems (clickPointer, instructionPanel);

				yield return cutscenePlayer.play (dbManager.cutscenes ["EquipSoldierTutor2-2-1-2"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
				enableBlocker (-7.9f);

				var zooDlg = windowManager.houseDialogs.zooEditDlg;
				highlight (zooDlg.warriorEdit.transform, -8f);
				clickPointer.position = zooDlg.warriorEdit.transform.position + new Vector3 (0, -0.56f, -1f);
			
				var warriorDlg = windowManager.dinoDialogs.warriorSelectionDialog;
				// Loops while the warrior selection dialog is hiding, so it continues once
				// clicking the highlighted warrior editor opens that dialog.
				while (warriorDlg.isHiding ()) {
					yield return null;
				}
				unHighlight (zooDlg.warriorEdit.transform);
				hideItems (clickPointer);

				yield return cutscenePlayer.play (dbManager.cutscenes ["EquipSoldierTutor2-2-1-3"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
				enableBlocker (-7.9f);

				// The first display under Content is taken as the villager to drag, so the list
				// must hold at least one entry.
				var displays = warriorDlg.scrollAdder.transform.Find ("Content").GetComponentsInChildren<WarriorSelectionDisplay> ();
				Transform villagerItem = displays [0].peopleInfo.simpleVillagerEventListener.transform;
				// The item's local position is saved and restored after the drag, because dragging
				// moves it.
				Vector3 villagerLocal = villagerItem.localPosition;

				highlight (villagerItem, -8f);
				highlight (warriorDlg.slot1.transform, -8f);
				// Slot 2 is switched off so a drop can only land in slot 1, which is the one the
				// wait loop checks through dropArea1.
				warriorDlg.slot2.enabled = false;

				Vector3 start = villagerItem.position + new Vector3 (0, -0.5f, 0);
				Vector3 dest = warriorDlg.slot1.transform.position + new Vector3 (0, -0.5f, 0);
				// Start and end share one z so the pointer path stays at a single depth.
				start.z = dest.z = -8.1f;

				// bezier params
				ccBezierConfig config = new ccBezierConfig ();
				// The curve rises 1 unit above the start and approaches the destination from 1
				// unit to its left. For example, start (0, 0) and dest (3, 1) give controls (0, 1)
				// and (2, 1) and end at (3, 1).
				config.controlPoint_1 = start + new Vector3 (0, 1, 0);
				config.controlPoint_2 = dest + new Vector3 (-1, 0, 0);
				config.endPoint = dest;

				// The Animator is switched off so it does not fight the position set by the
				// action; it is switched back on after the drag.
				clickPointer.GetComponent<Animator> ().enabled = false;
				// Each cycle jumps the pointer to the start, eases along the curve for 1.5 seconds
				// at rate 2, then pauses 0.5 seconds, repeating until stopped.
				CCActionInterval action = CCRepeatForever.Create (
					                          CCSequence.Create(
						                          CCSetPosition.Create(clickPointer.gameObject,start, CCCoordinate.World),
						                          CCEaseOut.Create(CCBezierTo.Create(clickPointer.gameObject,1.5f,config,CCCoordinate.World),2),
						                          CCDelayTime.Create (0.5f)
					                          )
				                          );
				// The tag lets StopActionByTag end this endless action once the villager has been
				// dropped.
				action.tag = 100;
				CocosAction.RunAction (gameObject, action);
				while (warriorDlg.dropArea1.people == null) {
					// While the player is not dragging, the villager highlight is reapplied every
					// frame and the pointer is shown; during a drag the pointer is hidden.
					if (!warriorDlg.isDraggingItem ()) {
						unHighlight (villagerItem);
						highlight (villagerItem, -8f);
						clickPointer.gameObject.SetActive (true);	
					}else {
						if (clickPointer.gameObject.activeSelf)
							clickPointer.gameObject.SetActive (false);
					}
					yield return null;
				}
				CocosAction.StopActionByTag (gameObject, 100);
				// The pointer may have been left inactive by the loop, so it is reactivated before
				// the Animator is restored and hideItems runs.
				clickPointer.gameObject.SetActive (true);	
				clickPointer.GetComponent<Animator> ().enabled = true;
				hideItems (clickPointer);
				unHighlight (villagerItem, warriorDlg.slot1.transform);

				villagerItem.localPosition = villagerLocal;
				warriorDlg.slot2.enabled = true;

			} else
				yield return cutscenePlayer.play (dbManager.cutscenes ["EquipSoldierTutor2-2-2-1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));


			// end scene
			yield return cutscenePlayer.play (dbManager.cutscenes ["EquipSoldierTutor2-5"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));

			// Not waited on, so the cleanup that follows runs at once.
			StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
			// Undoes the 50-unit push applied at the start.
			tribalManager.zooManager.dinoLab.transform.Find ("Watchtower/Maya").localPosition -= Vector3.forward * 50;
			cameraCtrl.mouseLock = false;
			disableBlocker ();
		}
		yield return null;
	}

	public IEnumerator gatheringCampTutor01 (GatheringCampTutor tutor) {
		harvestAllGhostfire ();
		var slgPeopleManager = tribalManager.GetComponent<SLGpeopleManager>();

		// Only the DragPeopleToHouse route continues. AlreadyWorking and HasWorkablePeople close
		// the task and stop, and any other route stops without closing it.
		switch (tutor.startRoute) {
		case GatheringCampTutor.Route.AlreadyWorking:
			StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
			yield break;
		case GatheringCampTutor.Route.HasWorkablePeople:
			StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
			yield break;
		case GatheringCampTutor.Route.DragPeopleToHouse:
			break;
		default:
			yield break;
		}

		enableBlocker (-7.9f);
		windowManager.hideNaviBars ();

		yield return StartCoroutine (moveCameraTo (new Vector2 (tribalManager.houseManager.gatheringCamp.transform.position.x, 2),2));

		var cutscenePlayer = getCutscenePlayer ();

		// first dialog
		yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));

		// send the new villager home if it cannot work at the camp
		bool cannotWorkAtCamp = (slgPeopleManager.newPeople.data.profession != People.Profession.miner && 
			slgPeopleManager.newPeople.data.profession != People.Profession.lumberjack);
		if (cannotWorkAtCamp) {
			// The villager is sent home and removed from the manager, and move-ins are paused
			// until the camera is in place.
			slgPeopleManager.newPeople.slgPeople.aiCtrl.setAI ("AIgoHome");
			slgPeopleManager.removePeople (slgPeopleManager.newPeople.data.id);
			slgPeopleManager.pauseMoveInPeople ();
		}

		yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor5"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));

		var keenActor = cutscenePlayer.actors ["Keen"];

		yield return StartCoroutine (moveCameraTo (new Vector3(tribalManager.houseManager.stopSign.transform.position.x - 1.5f, 2, 0), 2));

		cameraCtrl.mouseLock = true;
		enableBlocker (-7.9f);

		// A replacement villager is requested as a lumberjack or miner; Random.Range(0, 2) on
		// integers yields 0 or 1, so each is equally likely. Move-ins then resume, and the wait
		// gives the arrival time before input is released.
		if (cannotWorkAtCamp) {
			slgPeopleManager.setMoveInPeopleParameters (5f, 0.0f, 0.1f, (Random.Range(0,2) == 0? 
				People.Profession.lumberjack: People.Profession.miner));
			slgPeopleManager.resumeMoveInPeople ();
			yield return new WaitForSeconds(6.1f);
		}

		cameraCtrl.mouseLock = false;
		disableBlocker ();

		// keen words
		yield return StartCoroutine(cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor6"], cameraCtrl.transform.position + new Vector3 (0, 0.1f, -4)));
		// After the cutscene, Keen is kept on screen at anchor 3 relative to the cutscene origin.
		keenActor.transform.position = new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4) + cutscenePlayer.positionAnchors [3].localPosition;

		// drag enabled
		blocker.GetComponent<UIEventListener> ().OnDragStartDelegateList -= UIEventListener.blockDragEvent;

		// drag villager(s) to house and show pointers
		var gatheringCamp = tribalManager.houseManager.gatheringCamp;
		Villager targetVillager = null;

		// The baseline is taken before the loop, which ends when the camp holds more people than
		// this. Any newcomer counts, not only targetVillager.
		int beforePeopleCount = gatheringCamp.peopleInHouse.Count;

		// The pointer's x is fixed from newPeople once here, so newPeople must exist at this
		// point.
		Vector3 pointerPosition = new Vector3 (slgPeopleManager.newPeople.transform.position.x, -0.2f, -9);
		bool needReset = false;
		while (true) {
			// The blocker is re-enabled every frame of the loop.
			enableBlocker (-7.9f);

			targetVillager = slgPeopleManager.newPeople;
			// The drag pointer is shown only while the new villager exists and has a dialog
			// bubble; showing it arms needReset.
			if (targetVillager == null || (targetVillager != null &&
			    targetVillager.slgPeople.slgTalker.currentDialogBubble == null))
				hideItems (dragPointerD);
			else {
				dragPointerD.position = pointerPosition;
				needReset = true;
			}

			if (gatheringCamp.peopleInHouse.Count > beforePeopleCount) {
				break;
			}

			// If newPeople becomes null after the pointer was shown, the blocker is held via
			// keepBlockerEnable(4) and another lumberjack or miner is requested. Clearing
			// needReset makes this happen once per shown villager.
			if (slgPeopleManager.newPeople == null && needReset) {
				yield return StartCoroutine (keepBlockerEnable (4));
				slgPeopleManager.setMoveInPeopleParameters (5, 0, 0.1f, 
					(Random.Range (0, 2) == 0 ? 
						People.Profession.lumberjack : People.Profession.miner));
				needReset = false;
			}

			yield return null;
		}

		// block the drag
		blocker.GetComponent<UIEventListener> ().OnDragStartDelegateList += UIEventListener.blockDragEvent;

		// continue the workflow
		yield return new WaitForSeconds (1);
		// Restores the move-in parameters changed during the drag step.
		slgPeopleManager.resetMoveInPeopleParameters ();
		disableBlocker ();
		StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));

		// Marking task 536 as continuous makes gatheringCampTutor02 skip GatheringCampTutor1 and
		// play GatheringCampTutor3-b instead of 3-a.
		var nextTutor = (GatheringCampTutor)missionFSM.getMissionByTaskID (536);
		if (nextTutor != null) {
			nextTutor.isTutorContinuous = true;
		}
	}



	/*
		for mission536
	 */
	public IEnumerator gatheringCampTutor02 (GatheringCampTutor tutor) {

		// AlreadyWorking shows the camp, waits for a click on it and closes the task.
		// HasWorkablePeople also waits for the camp click, then makes the player drag the first
		// produce item until production starts. DragPeopleToHouse does nothing beyond disabling
		// the blocker at the end.
		enableBlocker (-7.9f);
		windowManager.hideNaviBars ();
		harvestAllGhostfire ();
		var cutscenePlayer = getCutscenePlayer ();

		switch (tutor.startRoute) {
		case GatheringCampTutor.Route.AlreadyWorking: {
				// scroll and play cutscene then finish the mission
				yield return StartCoroutine (moveCameraTo (new Vector2 (tribalManager.houseManager.gatheringCamp.transform.position.x, 2), 2));
				yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));

				CutsceneActor keen = cutscenePlayer.actors ["Keen"];
				// Keen is placed at anchor 2's world position here, not at origin plus local
				// offset as elsewhere.
				keen.transform.position = cutscenePlayer.positionAnchors [2].position;

				enableBlocker (-7.9f);
				cameraCtrl.showFilter (-5f);
				highlight (tribalManager.houseManager.gatheringCamp.transform, -8f);
				highlight (keen.transform, -8.1f);

				clickPointer.position = new Vector3 (tribalManager.houseManager.gatheringCamp.transform.position.x + 1, -0.3f, -9f);

				instructionText.setText (dbManager.localeString ("tutorial", "ins536-1"));
				instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;

				while (!windowManager.isShowing ()) {
					yield return null;
				}

				cameraCtrl.hideFilter ();
				unHighlight (tribalManager.houseManager.gatheringCamp.transform, keen.transform);
				hideItems (clickPointer, instructionPanel);

				yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor2"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
				StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
			}
			break;
		case GatheringCampTutor.Route.HasWorkablePeople: {
				yield return StartCoroutine (moveCameraTo (new Vector2 (tribalManager.houseManager.gatheringCamp.transform.position.x, 2), 2f));

				if (!tutor.isTutorContinuous)
					yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));

				enableBlocker (-7.9f);
				cameraCtrl.showFilter (-6f);
				highlight (tribalManager.houseManager.gatheringCamp.transform, -8f);
				clickPointer.position = new Vector3 (tribalManager.houseManager.gatheringCamp.transform.position.x + 1, -0.3f, -9f);

				instructionText.setText (dbManager.localeString ("tutorial", "ins536-1"));
				instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;

				while (!windowManager.isShowing ()) {
					yield return null;
				}

				cameraCtrl.hideFilter ();
				unHighlight (tribalManager.houseManager.gatheringCamp.transform);
				hideItems (clickPointer, instructionPanel);

				if (!tutor.isTutorContinuous)
					yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor3-a"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
				else
					yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor3-b"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
			
				var panel = windowManager.houseDialogs.produceHouseDialog.editPage;
				var scroll = panel.transform.Find ("ScrollField/Content").GetComponent<UIComponent> ();
				// The first child of the scroll content is highlighted as the item to drag, so the
				// content must have at least one child.
				var draggingHighlight = scroll.children [0].transform;

				highlight (draggingHighlight, -8f);
				enableBlocker (-7.9f);

				ConfirmSpendSoulgemDialog dlg = null;

				while (true) {
					bool isAnyProducing = false;
					// The loop ends once produceDataList holds any key from 121 to 125 (120 + i
					// for i from 1 to 5).
					for (int i = 1; i <= 5; i++) {
						if (dbManager.tribeInfo.produceDataList.ContainsKey (120 + i)) {
							isAnyProducing = true;
							break;
						}
					}

					if (isAnyProducing)
						break;
					
					// The confirmation dialog is looked up by its clone name until found, then
					// kept for later frames.
					if (dlg == null) {
						var gobj = GameObject.Find ("ConfirmSpendSoulgemDialog(Clone)");
						if (gobj != null)
							dlg = gobj.GetComponent<ConfirmSpendSoulgemDialog> ();
					}

					// The drag pointer is hidden while the panel is being dragged or the
					// confirmation dialog is showing.
					if (panel.isDragging || (dlg != null && !dlg.isHiding ()))
						hideItems (dragPointerA);
					else
						dragPointerA.position = panel.transform.parent.position + new Vector3 (-0.8f, 0, -4f) + Vector3.left * 0.8f;

					yield return null;
				}
				unHighlight (draggingHighlight);
				hideItems (dragPointerA);

				// Closing starts before the final cutscene and is not waited on.
				StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
				yield return cutscenePlayer.play (dbManager.cutscenes ["GatheringCampTutor4"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));
			}
			break;
		case GatheringCampTutor.Route.DragPeopleToHouse:
			
			break;
		}

		disableBlocker ();

	}

	/// <summary>
	/// Guides the player to open the repair dialog of the tower whose dynamicData equals
	/// tutor.targetTower. It waits for that dialog to stop hiding, then plays the last cutscene and
	/// closes the task.
	/// </summary>
	public IEnumerator repairTowerTutor (RepairTowerTutor tutor) {

		enableBlocker (-7.9f);

		windowManager.hideNaviBars ();
		harvestAllGhostfire ();
		var cutscenePlayer = getCutscenePlayer ();

		yield return cutscenePlayer.play (dbManager.cutscenes ["RepairTowerTutor1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));	

		var tower = tribalManager.houseManager.towers.Find (x => x.dynamicData == tutor.targetTower);

		// The camera is aimed 0.8 to the right of the tower.
		yield return StartCoroutine (moveCameraTo (new Vector2 (tower.transform.position.x + 0.8f, 2)));

		yield return cutscenePlayer.play (dbManager.cutscenes ["RepairTowerTutor2"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));	

		enableBlocker (-7.9f);

		cameraCtrl.showFilter (-6f);
		highlight (tower.transform, -8f);
		clickPointer.position = new Vector3 (tower.transform.position.x + 1, -0.3f, -9f);

		// Ends when the tower repair dialog is no longer hiding, that is, once it has been opened.
		while (windowManager.houseDialogs.towerRepairDialog.isHiding ()) {
			yield return null;
		}

		cameraCtrl.hideFilter ();
		unHighlight (tower.transform);
		hideItems (clickPointer);

		yield return cutscenePlayer.play (dbManager.cutscenes ["RepairTowerTutor3"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));	

		disableBlocker ();

		StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));

	}


	/// <summary>
	/// Plays one intro cutscene at the arena zoo, closes the task and grants its rewards locally,
	/// with no further player action required.
	/// </summary>
	public IEnumerator arenaDinoTutor01 (ArenaDinoTutor tutor) {

		enableBlocker (-7.9f);

		windowManager.hideNaviBars ();
		cameraCtrl.mouseLock = true;

		harvestAllGhostfire ();

		var cutscenePlayer = getCutscenePlayer ();

		yield return StartCoroutine (moveCameraTo (new Vector2 (tribalManager.zooManager.ArenaZoo.transform.position.x, 2)));

		yield return cutscenePlayer.play (dbManager.cutscenes ["ArenaDinoTutor1-1"], new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4));

		CutsceneActor maya = cutscenePlayer.actors ["Maya"];
		// Maya stays on screen at anchor 0 relative to the cutscene origin.
		maya.transform.position = new Vector3 (cameraCtrl.transform.position.x, 2.1f, -4) + cutscenePlayer.positionAnchors [0].localPosition;

		// close mission and send gift
		StartCoroutine (DBCcloseTeachingTaskExt.closeTeachingTask (dbManager, tutor.taskId));
		var giftList = new List<ItemInfoObject> ();
		// The rewards are read from the mission settings keyed by this task ID and added to the
		// tribe one by one, with each type logged.
		giftList.AddRange (dbManager.missionCenter.settings[tutor.taskId].rewards);
		for (int i = 0; i < giftList.Count; i++) {
			giftList [i].addToTribe (tribalManager.tribe);
			Debug.Log (giftList [i].type);
		}

		disableBlocker ();

		cameraCtrl.mouseLock = false;

	}
	#endregion

}
