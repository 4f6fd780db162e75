/*
 * Runs scripted tutorial lessons as coroutines on a partial MonoBehaviour: feeding a dino, three
 * healing lessons and the first soldier lesson. Most lessons follow the same pattern. They hide
 * the navigation bars, raise an input blocker, move the camera, play cutscenes and highlight scene
 * or UI objects. Then they poll once per frame until the player does the expected thing, and close
 * the teaching task through dbManager. The lessons share the class's blocker, pointers,
 * instruction panel, talk bubble and camera controller, so each lesson unhighlights and hides what
 * it used before the next step repositions them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionTutorialTutor : MonoBehaviour {

    /// <summary>
    /// Leads the player to tap the target zoo, then press the feed button in the zoo edit dialog,
    /// and ends with two Maya talk lines. Each wait polls state once per frame instead of
    /// subscribing to events.
    /// </summary>
    public IEnumerator feedDinoTutor(FarmhouseTutor tutor) {

        // Pushes the Watchtower Maya object 50 units along local z, out of the way of the cutscene
        // Maya. Every tutor here does this on each run and puts her back when it ends.
        tribalManager.zooManager.dinoLab.transform.Find("Watchtower/Maya").localPosition += Vector3.forward*50;

        var targetZoo = tutor.targetZoo;

        if (targetZoo == null) {
            while (true) {
                Debug.Log("Feed Dino Tutor Failed");
                yield return null;
            }
        }

        // Only x follows the zoo; y is fixed at 2 and z at 0, so the camera centres the zoo
        // horizontally at a fixed height.
        var originPos = new Vector3(targetZoo.transform.position.x, 2f, 0);

        windowManager.hideNaviBars();

        harvestAllGhostfire();

        //camera move
        cameraCtrl.moveTo(new Vector2(originPos.x, 2f), true);
        cameraCtrl.showFilter(-5);

        //highlight target dinolab & dino
        highlight(targetZoo.transform, -8f);
        highlight(targetZoo.dino.transform, -8f);

        //set UI
        clickPointer.position = targetZoo.transform.position + new Vector3(0.2f, 0f, -1f);
        instructionText.setText(dbManager.localeString("tutorial", "ins506-1"));
        instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;

        while (true) {
            // Reads whatever the camera controller recorded last. Either an OnTap or an OnPressEnd
            // on exactly the zoo transform ends the wait, and taps elsewhere leave it looping.
            if (cameraCtrl.getLastObject() == targetZoo.transform && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")) {
                break;
            }
            yield return null;
        }

        //close UI

        unHighlight(targetZoo.transform);
        unHighlight(targetZoo.dino.transform);

        hideItems(clickPointer, instructionPanel);

        // The value -7.9 lies between the -8 highlight depth and the -5 filter depth used above.
        enableBlocker(-7.9f);

        //open feed panel
        windowManager.houseDialogs.houseNaviBar.hide();
        ZooEditDialog zooEditDlg = windowManager.houseDialogs.zooEditDlg;

        DinoFeedPanel feedPanel = zooEditDlg.feedPanel;

        highlight(feedPanel.feedBtn.transform, -8f);
        highlight(zooEditDlg.staminaBar.transform, -8f);
        // The stamina fill gets the bar's z minus 0.1 rather than -8, so it keeps a fixed z offset
        // from the bar after both are highlighted.
        highlight(zooEditDlg.stamina.transform, zooEditDlg.staminaBar.transform.position.z - 0.1f);

        // Kept in a variable so the loop below can put the pointer back on the same spot after
        // each mouse release.
        var clickPos = feedPanel.feedBtn.transform.position + new Vector3(0.2f, -0.8f, -0.1f);

        clickPointer.position = clickPos;
        instructionText.setText(dbManager.localeString("tutorial", "ins528-0"));
        instructionPanel.position = clickPointer.position + new Vector3(-1.6f, 0f, 0f);

        // Started without being awaited, so the task closes in parallel while the feed-button step
        // is still on screen.
        StartCoroutine(dbManager.closeTeachingTask(tutor.feedDino));

        while (true) {
            // Either the feed button starting to hide or being disabled counts as the press, and
            // ends the wait.
            if (feedPanel.feedBtn.isHiding() || !feedPanel.feedBtn.enabled) {
                break;
            }

            if (!feedPanel.feedBtn.isHiding() && Input.GetMouseButtonUp(0)) {
                // A mouse release anywhere while the button is still shown snaps the pointer back
                // to clickPos.
                clickPointer.position = clickPos;
            }

            yield return null;
        }


        //close UI
        unHighlight(feedPanel.feedBtn.transform);
        unHighlight(zooEditDlg.staminaBar.transform);
        unHighlight(zooEditDlg.stamina.transform);

        hideItems(clickPointer, instructionPanel);

        yield return StartCoroutine(showTalkBubble(new CutsceneLine("Maya", dbManager.localeString("tutorial", "ins528-1"), "MayaHead"))); 
            
        yield return StartCoroutine(showTalkBubble(new CutsceneLine("Maya", dbManager.localeString("tutorial", "ins528-2"), "MayaHead")));
        // The Watchtower Maya is restored only after both talk lines finish, and the blocker is
        // dropped last.
        tribalManager.zooManager.dinoLab.transform.Find("Watchtower/Maya").localPosition -= Vector3.forward * 50;
        disableBlocker();
    }

    /// <summary>
    /// Lesson one of healing: the camera goes to the apiary and the player drags a newly arrived
    /// beekeeper from the stop sign into it. If task one is already done, the coroutine only closes
    /// the task and ends after one frame.
    /// </summary>
    public IEnumerator healVillagerTutor1(HealVillagerTutor tutor) {

        if (tutor.isTask1Done) {
            StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));
            yield return null;
            yield break;
        }

        enableBlocker(-7.9f);

        windowManager.hideNaviBars();

        harvestAllGhostfire();

        var cutscenePlayer = getCutscenePlayer();
        tribalManager.zooManager.dinoLab.transform.Find("Watchtower/Maya").localPosition += Vector3.forward * 50;

        // The mouse lock stays on through the opening cutscenes and is released before the player
        // has to drag the newcomer.
        cameraCtrl.mouseLock = true;

        enableBlocker(-7.9f);

        //handle apiary
        Apiary apiary = tribalManager.houseManager.apiary;

        Vector3 originPos = new Vector3(apiary.transform.position.x, 2f, 0);
        yield return StartCoroutine(moveCameraTo(new Vector2(originPos.x, 2f)));

        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor1-1-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        // After the cutscene, Maya is placed relative to the camera at offset (2.5, -2, -4), so
        // she stays near the view rather than at a world spot.
        cutscenePlayer.actors["Maya"].transform.position = cameraCtrl.transform.position + new Vector3(2.5f, -2, -4f);

        // Any newcomer already waiting is sent home and its reference cleared, and arrivals are
        // paused. The lesson's own beekeeper then arrives after the stop-sign cutscene.
        if (tutor.needNewPeople) {
            tutor.slgPeopleManager.newPeople.slgPeople.aiCtrl.setAI("AIgoHome", -1f);
            tutor.slgPeopleManager.newPeople = null;
            tutor.slgPeopleManager.pauseMoveInPeople();
        }

        // Computed before the cutscene but used after it: the stop sign's position shifted 1.5
        // left and 2 up, with z 0.
        originPos = tribalManager.houseManager.stopSign.transform.position + new Vector3(-1.5f, 2f, 0);
        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor1-1-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        yield return StartCoroutine(moveCameraTo(originPos));

        enableBlocker(-7.9f);

        StopSign stopSign = tribalManager.houseManager.stopSign;

        //goto stopsign
        blocker.GetComponent<UIEventListener>().OnDragStartDelegateList -= UIEventListener.blockDragEvent;

        if (tutor.needNewPeople) {
            // The beekeeper arrival settings are applied and arrivals resumed. The 5.5-second wait
            // gives the newcomer time to come in before the next cutscene.
            tutor.slgPeopleManager.setMoveInPeopleParameters(5f, 0f, 0.1f, People.Profession.beekeeper);
            tutor.slgPeopleManager.resumeMoveInPeople();
            yield return new WaitForSeconds(5.5f);
        }

        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor1-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        cameraCtrl.mouseLock = false;
        enableBlocker(-7.9f);
        yield return new WaitForSeconds(0.6f);

        Villager targetVillager = null;
        bool needReset = false;
        // Runs once per frame and ends only when the apiary holds at least one person. The blocker
        // is re-enabled on each pass.
        while (true) {
            enableBlocker(-7.9f);

            targetVillager = tutor.slgPeopleManager.newPeople;

            // The drag pointer appears at the stop sign only while the newcomer shows a dialog
            // bubble. Showing it marks needReset so that a later departure can be detected.
            if (targetVillager == null || (targetVillager != null && targetVillager.slgPeople.slgTalker.currentDialogBubble == null)) {
                hideItems(dragPointerD);
            } else {
                dragPointerD.position = new Vector3(stopSign.transform.position.x-0.4f, -0.2f, -9.0f);
                needReset = true;
            }

            if (apiary.peopleInHouse.Count > 0) {
                break;
            }

            // If the newcomer disappears after the pointer was shown, the blocker is held for 4
            // and the beekeeper settings are applied again, so another candidate can arrive. The
            // flag is then cleared.
            if (tutor.slgPeopleManager.newPeople == null && needReset) {
                yield return StartCoroutine(keepBlockerEnable(4));
                tutor.slgPeopleManager.setMoveInPeopleParameters(5f, 0f, 0.1f, People.Profession.beekeeper);
                needReset = false;
            }

            yield return null;
        }

        blocker.GetComponent<UIEventListener>().OnDragStartDelegateList += UIEventListener.blockDragEvent;

        yield return new WaitForSeconds(0.5f);

        // Puts the arrival settings back after the beekeeper ones.
        tutor.slgPeopleManager.resetMoveInPeopleParameters();

        //tutor to heal
        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor1-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        // The task closes only after the final cutscene, so quitting mid-lesson leaves it open.
        StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));

        yield return new WaitForSeconds(0.2f);

        // The lesson ends with the mouse lock still on.
        cameraCtrl.mouseLock = true;

        tribalManager.zooManager.dinoLab.transform.Find("Watchtower/Maya").localPosition -= Vector3.forward * 50;
        disableBlocker();

        yield return null;
    }

    /// <summary>
    /// Lesson two of healing: the player opens the apiary and either watches a cutscene or assigns
    /// production, then receives the next task's rewards and exits. If task two is done, the
    /// coroutine closes taskId alone when task three is also done, or taskId and taskId+1
    /// otherwise, without running the lesson.
    /// </summary>
    public IEnumerator healVillagerTutor2(HealVillagerTutor tutor) {

        if (tutor.isTask2Done && tutor.isTask3Done) {
            StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));
            yield return null;
            yield break;
        }

        if (tutor.isTask2Done) {
            StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));
            StartCoroutine(dbManager.closeTeachingTask(tutor.taskId+1));
            yield return null;
            yield break;
        }

        enableBlocker(-7.9f);

        windowManager.hideNaviBars();

        harvestAllGhostfire();

        var cutscenePlayer = getCutscenePlayer();
        tribalManager.zooManager.dinoLab.transform.Find("Watchtower/Maya").localPosition += Vector3.forward * 50;

        //handle apiary
        Apiary apiary = tribalManager.houseManager.apiary;

        Vector3 originPos = new Vector3(apiary.transform.position.x, 2f, 0);
        yield return StartCoroutine(moveCameraTo(new Vector2(originPos.x, 2f)));

        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        var maya = cutscenePlayer.actors["Maya"];
        // Maya is placed at the cutscene origin plus the local offset of position anchor 1, then
        // highlighted 0.1 in front of the -8 depth used for the apiary.
        maya.transform.position = new Vector3(cameraCtrl.transform.position.x, 2.1f, -4) + cutscenePlayer.positionAnchors[1].localPosition;
        highlight(maya.transform, -8.1f);

        cameraCtrl.showFilter(-5);
        highlight(apiary.transform, -8f);
        clickPointer.position = new Vector3(apiary.transform.position.x, -0.3f, -8.5f);
        instructionText.setText(dbManager.localeString("tutorial", "apiary"));
        instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;

        // Waits for windowManager.isShowing() to turn true. The check itself does not name the
        // apiary window.
        while (!windowManager.isShowing()) {
            yield return null;
        }

        unHighlight(apiary.transform, maya.transform);

        hideItems(clickPointer, instructionPanel, maya.transform);

        yield return new WaitForSeconds(0.8f);

        // Branch order matters: needHealVillager wins over hasProduceExp. Only when both are false
        // does the lesson teach production in the produce dialog's edit page.
        if (tutor.needHealVillager) {
            yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-2-2-c"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));
        } else if (tutor.hasProduceExp) {
            yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-2-2-b"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));
        } else {
            // Takes the first slot display and the labor item at index 0, so the highlights target
            // the first entries of the page.
            var slotDisplay = windowManager.houseDialogs.produceHouseDialog.editPage.slotDisplays[0];
            var laborDisplay = windowManager.houseDialogs.produceHouseDialog.editPage.scrollAdder.getLaborItem(0);
            var abilityInfo = windowManager.houseDialogs.produceHouseDialog.editPage.abilityInfo;

            float offsetZ = -9f;

            yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-2-2-a-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

            enableBlocker(-7.9f);

            highlight(slotDisplay.transform, -8);
            highlight(laborDisplay.transform, -8);
            highlight(abilityInfo.transform, offsetZ);

            var produceEditPage = windowManager.houseDialogs.produceHouseDialog.editPage;
            enableBlocker(-7.9f);
            ConfirmSpendSoulgemDialog spendSoulgemDialog = null;
            while (true) {

                var produceList = dbManager.tribeInfo.produceDataList;
                bool isAnyProducing = false;
                // Tests the keys 131 through 135 (i = 1 gives 131, i = 5 gives 135). The first one
                // present in produceDataList ends the wait.
                for (int i = 1; i <= 5; i++) {
                    if (produceList.ContainsKey(130+i)) {
                        isAnyProducing = true;
                        break;
                    }
                } 

                if (isAnyProducing) {
                    break;
                }

                // The confirm dialog is looked up by its clone name each frame until found, then
                // cached. A dialog created later under another name would not be seen.
                if (spendSoulgemDialog == null) {
                    var dialogObject = GameObject.Find("ConfirmSpendSoulgemDialog(Clone)");
                    if (dialogObject != null) {
                        spendSoulgemDialog = dialogObject.GetComponent<ConfirmSpendSoulgemDialog>();
                    }
                }

                // The drag hint is hidden while the player is dragging or while the soulgem
                // confirm dialog is shown. Otherwise it is placed relative to the edit page's
                // parent.
                if (produceEditPage.isDragging || (spendSoulgemDialog != null && !spendSoulgemDialog.isHiding())) {
                    hideItems(dragPointerA);
                } else {
                    dragPointerA.position = produceEditPage.transform.parent.position + new Vector3(-1.6f, 0f, -4);
                }

                yield return null;
            }

            unHighlight(slotDisplay.transform);
            unHighlight(laborDisplay.transform);
            unHighlight(abilityInfo.transform);

            yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-2-2-a-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));
        }

        talkBubble.transform.position = cameraCtrl.transform.position + new Vector3(0, -2.55f, -8.1f);
        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-2-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        // The rewards configured for task taskId+1 are added to the tribe directly, before both
        // tasks are closed.
        foreach (var item in dbManager.missionCenter.settings[tutor.taskId+1].rewards) {
            item.addToTribe(dbManager.tribeInfo);
        }

        StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));
        StartCoroutine(dbManager.closeTeachingTask(tutor.taskId + 1));

        // The exit button is found by the child name ButtonCancel, and the same tap-or-press-end
        // poll as the zoo step waits on it.
        var exitBtn = windowManager.houseDialogs.produceHouseDialog.transform.Find("ButtonCancel");
        highlight(exitBtn, -8f);

        clickPointer.position = exitBtn.position + new Vector3(0.1f, -0.6f, -1f);

        instructionText.setText(dbManager.localeString("tutorial", "exit"));
        instructionPanel.position = clickPointer.position + new Vector3(-1.6f, 0f, 0f);

        enableBlocker(-7.9f);

        while (true) {
            if (cameraCtrl.getLastObject() == exitBtn && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")) {
                break;
            }
            yield return null;
        }

        unHighlight(exitBtn);
        hideItems(clickPointer, instructionPanel);
        windowManager.hideNaviBars();

        tribalManager.zooManager.dinoLab.transform.Find("Watchtower/Maya").localPosition -= Vector3.forward * 50;
        disableBlocker();

        yield return null;
    }

    /// <summary>
    /// Lesson three of healing: the player opens a farmhouse, camp or barrack, and the tutor
    /// scrolls to the target person and waits until their stamina is full.
    /// </summary>
    public IEnumerator healVillagerTutor3(HealVillagerTutor tutor) {
        enableBlocker(-7.9f);

        windowManager.hideNaviBars();

        harvestAllGhostfire();

        var cutscenePlayer = getCutscenePlayer();
        Transform target = null;

        // The house type must be 10, 11 or 12. Any other value leaves target null, and the
        // position read below throws.
        if (tutor.targetHouse.type == 11) {
            //from farmhouse
            target = tribalManager.houseManager.farmhouse.transform;
        } else if (tutor.targetHouse.type == 12) {
            //from camp
            target = tribalManager.houseManager.gatheringCamp.transform;
        } else if (tutor.targetHouse.type == 10) {
            //from barrack
            target = tribalManager.houseManager.barrack.transform;
        }

        Vector3 originPos = new Vector3(target.transform.position.x, 2f, 0);
        yield return StartCoroutine(moveCameraTo(originPos));

        cameraCtrl.showFilter(-5);
        highlight(target, -8f);
        clickPointer.position = new Vector3(target.position.x, -0.3f, -8.5f);
        if (tutor.targetHouse.type == 11) {
            instructionText.setText(dbManager.localeString("tutorial", "ins527-1"));
        } else if (tutor.targetHouse.type == 12) {
            instructionText.setText(dbManager.localeString("tutorial", "gatheringCamp"));
        } else if (tutor.targetHouse.type == 10) {
            instructionText.setText(dbManager.localeString("tutorial", "barrack"));
        }
        instructionPanel.position = clickPointer.position + Vector3.right * 1.6f;

        while (!windowManager.isShowing()) {
            yield return null;
        }

        unHighlight(target);

        hideItems(clickPointer, instructionPanel);

        yield return new WaitForSeconds(0.8f);

        enableBlocker(-7.9f);

        yield return cutscenePlayer.play(dbManager.cutscenes["HealVillagerTutor2-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        UIContent content = null;
        LaborInfoDisplay laborDisplay = null;
        SoldierInfoDisplay soldierDisplay = null;

        int i = 0;
        if (tutor.targetHouse.type == 11 || tutor.targetHouse.type == 12) {
            //from farmhouse or camp
            content = windowManager.houseDialogs.produceHouseDialog.editPage.transform.Find("ScrollField/Content").GetComponent<UIContent>();

            // The lookup callback stores the item's index in i, which sets the scroll anchor
            // below.
            laborDisplay = windowManager.houseDialogs.produceHouseDialog.editPage.scrollAdder.getLaborItemByID(tutor.targetPeople.id, 
                                                         x => i = x);

            target = laborDisplay.transform.Find("PeopleInfoDisplay(Clone)/SimpleVersion/Normal/AddStaminaBtn").transform;

            // The labor item's events are removed for the lesson and recovered at the end, but
            // only for farmhouse and camp. The barrack branch does not remove them.
            laborDisplay.removeEvent();
        } else if (tutor.targetHouse.type == 10) {
            //from barrack
            content = windowManager.houseDialogs.barrackDialog.transform.Find("ScrollField/Content").GetComponent<UIContent>();

            soldierDisplay = windowManager.houseDialogs.barrackDialog.scrollAdder.getSoliderItemByID(tutor.targetPeople.id,
                                                                                                  x => i = x);

            target = soldierDisplay.transform.Find("PeopleInfoDisplay(Clone)/CompleteVersion/Normal/AddStaminaBtn").transform;
        }

        // Scrolls the content so the item lands at the left: x = -i × 1.665, so index 3 gives
        // -4.995. Current y and z are kept.
        var anchor = new Vector3(-i * 1.665f, content.transform.localPosition.y, content.transform.localPosition.z);

        yield return StartCoroutine(AnimationManager.smoothMove(content.transform, anchor, Vector3.one, 0.7f, 0.5f));

        enableBlocker(-7.9f);

        highlight(target, -8);

        talkBubble.transform.position = cameraCtrl.transform.position + new Vector3(0, -2.55f, -8.1f);
        yield return StartCoroutine(showTalkBubble(new CutsceneLine("Maya", dbManager.localeString("tutorial", "ins532-0"), "MayaHead")));

        clickPointer.position = target.position + new Vector3(0.1f, -0.68f, -1);

        while (true) {

            // Requires stamina to equal maxStamina exactly, so a partial refill keeps the lesson
            // waiting.
            if (tutor.targetPeople.stamina == tutor.targetPeople.maxStamina) {
                break;
            }

            yield return null;
        }

        // The task closes before the two closing talk lines, not after them.
        StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));

        enableBlocker(-7.9f);

        hideItems(clickPointer);

        yield return StartCoroutine(showTalkBubble(new CutsceneLine("Maya", dbManager.localeString("tutorial", "ins532-1"), "MayaHead")));

        yield return StartCoroutine(showTalkBubble(new CutsceneLine("Maya", dbManager.localeString("tutorial", "ins532-2"), "MayaHead")));

        if (tutor.targetHouse.type == 11 || tutor.targetHouse.type == 12) {
            laborDisplay.recoverEvent();
        }
        // Releases the mouse lock even though this lesson never sets it.
        cameraCtrl.mouseLock = false;

        disableBlocker();

        yield return null;
    }

    /// <summary>
    /// First soldier lesson: a cub shielder arrives and the player drags it from the stop sign into
    /// the barrack. If task one is done, the closes are awaited one after another, task taskId+1
    /// only when task two is also done.
    /// </summary>
    public IEnumerator equipSoliderTutor1(EquipSoldierTutor tutor) {

        if (tutor.isTask1Done) {
            yield return StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));
            if (tutor.isTask2Done) {
                yield return StartCoroutine(dbManager.closeTeachingTask(tutor.taskId + 1));
            }

            yield return null;
            yield break;
        } 

        enableBlocker(-7.9f);

        windowManager.hideNaviBars();

        harvestAllGhostfire();


        var cutscenePlayer = getCutscenePlayer();

        //handle barrack
        Barrack barrack = tribalManager.houseManager.barrack;

        Vector3 originPos = new Vector3(barrack.transform.position.x, 2f, 0);
        yield return StartCoroutine(moveCameraTo(originPos));

        enableBlocker(-7.9f);

        StopSign stopSign = tribalManager.houseManager.stopSign;

        //goto stopsign
        blocker.GetComponent<UIEventListener>().OnDragStartDelegateList -= UIEventListener.blockDragEvent;

        cameraCtrl.mouseLock = true;

        enableBlocker(-7.9f);

        // Unlike the healing lesson, this one waits a second after sending the newcomer home
        // before pausing arrivals.
        if (tutor.needNewPeople) {
            tutor.slgPeopleManager.newPeople.slgPeople.aiCtrl.setAI("AIgoHome", -1f);
            tutor.slgPeopleManager.newPeople = null;
            yield return new WaitForSeconds(1f);
            tutor.slgPeopleManager.pauseMoveInPeople();
        }

        yield return cutscenePlayer.play(dbManager.cutscenes["EquipSoldierTutor1-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        var keenActor = cutscenePlayer.actors["Keen"];
        var mayaActor = cutscenePlayer.actors["Maya"];
        // Keen and Maya are placed relative to the camera after the cutscene, half a unit apart in
        // x.
        keenActor.transform.position = cameraCtrl.transform.position + new Vector3(2.5f, -2, -4f);
        mayaActor.transform.position = cameraCtrl.transform.position + new Vector3(2f, -2, -4f);

        if (tutor.needNewPeople) {
            yield return cutscenePlayer.play(dbManager.cutscenes["EquipSoldierTutor1-1-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

            // The actor is fetched again after the extra cutscene rather than reusing the earlier
            // reference.
            mayaActor = cutscenePlayer.actors["Maya"];
            mayaActor.transform.position = cameraCtrl.transform.position + new Vector3(2f, -2, -4f);

            tutor.slgPeopleManager.setMoveInPeopleParameters(5f, 0f, 0.1f, People.Profession.cubShielder);
            tutor.slgPeopleManager.resumeMoveInPeople();
        }

        // Kept after the loop so the camera can return to the stop sign once the newcomer has
        // entered the barrack.
        originPos = tribalManager.houseManager.stopSign.transform.position + new Vector3(-1.5f, 2f, 0);
        yield return StartCoroutine(moveCameraTo(originPos));

        yield return cutscenePlayer.play(dbManager.cutscenes["EquipSoldierTutor1-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        keenActor.transform.position = cameraCtrl.transform.position + new Vector3(2f, -2, -4f);
        cameraCtrl.mouseLock = false;
        yield return new WaitForSeconds(0.6f);

        Villager targetVillager = null;
        bool needReset = false;
        while (true) {
            enableBlocker(-7.9f);

            targetVillager = tutor.slgPeopleManager.newPeople;

            if (targetVillager == null || (targetVillager != null && targetVillager.slgPeople.slgTalker.currentDialogBubble == null)) {
                hideItems(dragPointerD);
            } else {
                dragPointerD.position = new Vector3(stopSign.transform.position.x - 0.4f, -0.2f, -9.0f);
                needReset = true;
            }

            // Ends once the barrack holds anyone. Resets re-apply the cub shielder settings, as
            // the apiary lesson does for beekeepers.
            if (barrack.peopleInHouse.Count > 0) {
                break;
            }

            if (tutor.slgPeopleManager.newPeople == null && needReset) {
                yield return StartCoroutine(keepBlockerEnable(4));
                tutor.slgPeopleManager.setMoveInPeopleParameters(5f, 0f, 0.1f, People.Profession.cubShielder);
                needReset = false;
            }

            yield return null;
        }

        blocker.GetComponent<UIEventListener>().OnDragStartDelegateList += UIEventListener.blockDragEvent;

        yield return new WaitForSeconds(0.5f);

        // Puts the arrival settings back after the tutorial ones, as part one of healing does.
        tutor.slgPeopleManager.resetMoveInPeopleParameters();

        yield return StartCoroutine(moveCameraTo(originPos));

        yield return cutscenePlayer.play(dbManager.cutscenes["EquipSoldierTutor1-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4));

        // Started without waiting; the 0.2-second pause follows before the mouse lock is set
        // again.
        StartCoroutine(dbManager.closeTeachingTask(tutor.taskId));

        yield return new WaitForSeconds(0.2f);

        cameraCtrl.mouseLock = true;

        disableBlocker();

        yield return null;
    }

 
}
