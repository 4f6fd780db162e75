/*
 * Runs scripted tutorial lessons as coroutines for receiving and hatching an arena dino, editing
 * it in the arena dialog, reaching the arena through the combat menu, using the arena market, and
 * converting soul bone rewards. Most lessons follow one pattern: lock input with a blocker and
 * mouse lock, play cutscenes anchored at the camera's x, highlight a target and point at it, then
 * wait for a click or poll the camera controller's last object and event. Each highlight is later
 * undone with unHighlight, and the pointers and panels are hidden again. The lessons edit
 * dbManager.tribeInfo's backpack and dino list directly, next to the DBC coroutines they start,
 * and they start closeTeachingTask for the tutor's task id without waiting on it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class MissionTutorialTutor : MonoBehaviour
{
  /// <summary>
  /// Gives the player an arena dino in one of three ways, chosen by tutor.taskSituation. It then
  /// makes that dino the arena attacker and defender, plays the egg hatch with the player's tap,
  /// moves the dino into the arena zoo and shows its highlight reel. Every path must leave at least
  /// one entry in dinoList, because the steps after the switch read dinoList[0].
  /// </summary>
  public IEnumerator arenaDinoTutor02(ArenaDinoTutor tutor)
  {
    harvestAllGhostfire();
    enableBlocker(-7.9f);
    windowManager.hideNaviBars();
    cameraCtrl.mouseLock = true;

    CutscenePlayer cutscenePlayer = getCutscenePlayer();
    Zoo target = tribalManager.zooManager.ArenaZoo;
    // Pans the camera to the arena zoo's x at height 2, and waits for the pan to finish before the
    // cutscene is placed at the camera's new x.
    yield return StartCoroutine(moveCameraTo(new Vector2(target.transform.position.x, 2f)));
    enableBlocker(-7.9f);

    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor1-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    CutsceneActor maya = cutscenePlayer.actors["Maya"];
    // Maya is set to the cutscene anchor plus the first position anchor's local offset. The egg is
    // then spawned relative to her, 0.5 right, 0.2 up and 5 units nearer the camera in z.
    maya.transform.position = new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f) + cutscenePlayer.positionAnchors[0].localPosition;

    Transform egg = GameObject.Instantiate(Resources.Load<Transform>("Animations/Gachapon/ArenaDinoEgg"), maya.transform.position + new Vector3(0.5f, 0.2f, -5f), Quaternion.identity);
    ItemInfoObject[] giftArray = null;

    // This lesson indexes the mission settings by taskId - 1. In the voucher case, rewards[0] is
    // both the gift that is drawn and the backpack item that is spent.
    List<ItemInfoObject> items = dbManager.missionCenter.settings[tutor.taskId - 1].rewards;
    List<int> dinoStaticIDs = new List<int>();
    List<DinoDynamicInfoObject> dinoList = new List<DinoDynamicInfoObject>();

    switch (tutor.taskSituation)
    {
      #region Generate Dino And Enter Zoo
      case ArenaDinoTutor.havingArenaDinoSituation.hasVoucher:
      // The lambda stores the drawn gifts in giftArray. The yield holds the loop below until
      // drawGifts has finished.
      yield return StartCoroutine(DBCdrawGiftsExt.drawGifts(dbManager, items[0].type - 6000, items[0].amount, items[0].type, (ItemInfoObject[] x) =>
      {
        giftArray = x;
      }, false));

      for (int i = 0; i < giftArray.Length; i++)
      {
        int type = giftArray[i].type;
        // Gift types whose value minus 2000 lies in (500, 900] count as dino static IDs. For
        // example, type 2601 gives ID 601, which is added and marked in dinoBookList, while type
        // 2500 gives 500 and is skipped. The same range picks arena dinos elsewhere in this file.
        if (500 < type - 2000 && type - 2000 <= 900)
        {
          dinoStaticIDs.Add(type - 2000);
          dbManager.dinoBookList[type - 2000] = true;
        }
      }

      // createDinoByItem runs only when at least one dino ID was drawn. If none was, dinoList
      // stays empty.
      if (dinoStaticIDs.Count > 0)
        yield return StartCoroutine(DBCconvertDinoExt.createDinoByItem(dbManager, dinoStaticIDs.ToArray(), (DinoDynamicInfoObject[] x) =>
        {
          dinoList.AddRange(x);
        }));

      dbManager.tribeInfo.dinos.AddRange(dinoList);
      // Spends one voucher from the local backpack copy and drops the entry when its count reaches
      // zero.
      ItemInfoObject voucher = dbManager.tribeInfo.backpack.Find(x => x.type == items[0].type);
      voucher.amount--;
      if (voucher.amount == 0)
      {
        dbManager.tribeInfo.backpack.Remove(voucher);
      }
      break;
      #endregion

      #region Incubate Dino And Enter Zoo
      case ArenaDinoTutor.havingArenaDinoSituation.hasArenaEgg:
      {
        // The -1 values mark "nothing found yet". The loop takes only the first backpack item in
        // the arena dino range and then breaks, so exactly one dino is created from it.
        int dinoStaticID = -1;
        ItemInfoObject eggItem = new ItemInfoObject(-1, -1, -1f);
        foreach(ItemInfoObject item in dbManager.tribeInfo.backpack)
        {
          if (500 < item.type - 2000 && item.type - 2000 <= 900)
          {
            dinoStaticID = item.type - 2000;
            dinoStaticIDs.Add(dinoStaticID);
            eggItem = item;
            break;
          }
        }

        yield return StartCoroutine(DBCconvertDinoExt.createDinoByItem(dbManager, dinoStaticIDs.ToArray(), (DinoDynamicInfoObject[] x) =>
        {
          dinoList.AddRange(x);
        }));
        dbManager.tribeInfo.dinos.AddRange(dinoList);

        // Looks the egg up again by type, and decrements it only if it is still in the backpack.
        // The entry is removed once it reaches zero.
        ItemInfoObject arenaEgg = dbManager.tribeInfo.backpack.Find(x => x.type == eggItem.type);
        if (arenaEgg != null)
        {
          arenaEgg.amount--;
          if (arenaEgg.amount == 0)
          {
            dbManager.tribeInfo.backpack.Remove(arenaEgg);
          }
        }
        // A fixed 10-second pause, taken only on the egg path, before the incubator sequence
        // starts.
        yield return new WaitForSeconds(10f);

        break;
      }
      #endregion

      #region Directly Enter Zoo
      case ArenaDinoTutor.havingArenaDinoSituation.hasArenaDino:
      {
        // Gathers the arena-range dinos the tribe already owns and sorts them by descending id, so
        // dinoList[0] holds the highest id. For example, ids 12, 40 and 7 become 40, 12, 7.
        dinoList.Clear();
        foreach(DinoDynamicInfoObject dino in dbManager.tribeInfo.dinos)
        {
          if (dino.staticDataID > 500 && dino.staticDataID <= 900)
          {
            dinoList.Add(dino);
          }
        }
        dinoList.Sort((x, y) => -x.id.CompareTo(y.id));
        break;
      }
      #endregion
    }

    // These three coroutines are started but not yielded on, so they run alongside the hatch
    // animation. The same dinoList[0] becomes both the attacker and the defender.
    StartCoroutine(DBCchangeArenaAttackerDinoExt.changeArenaAttackerDino(dbManager, dinoList[0].id));
    StartCoroutine(DBCchangeArenaDefenderDinoExt.changeArenaDefenderDino(dbManager, dinoList[0].id));
    StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, tutor.taskId));

    // initialize is called before startIncubator. The egg is highlighted above the filter, and the
    // click pointer sits just below it.
    ArenaDinoEggIncubator incubator = egg.GetComponent<ArenaDinoEggIncubator>();
    incubator.initialize();

    enableBlocker(-7.9f);
    cameraCtrl.showFilter(-6f);
    highlight(egg, -8f);

    clickPointer.position = new Vector3(egg.position.x + 0.1f, egg.position.y - 0.8f, egg.position.z - 1f);

    yield return StartCoroutine(incubator.startIncubator());

    // Polls once per frame until the incubator's animation callback reports it is on. This holds
    // the zoo move-in until the hatch has reached that point.
    while(true)
    {
      if (incubator.animationCallback.isOn())
      {
        break;
      }
      yield return null;
    }

    // The connecting splash stays up only while moveInDino runs.
    SystemDialog.showConnectingSplash(0.1f);
    yield return StartCoroutine(target.moveInDino(dinoList[0].id));
    SystemDialog.hideConnectingSplash();

    AnimationManager animManager = GameObject.Find("AnimationLayer").GetComponent<AnimationManager>();

    // The highlight reel takes the dino's static data ID, not its instance id, and is centred on
    // the camera.
    yield return StartCoroutine(animManager.gachaponAnim.dinoHighlightReel(dinoList[0].staticDataID, cameraCtrl.transform.position, true));

    cameraCtrl.hideFilter();
    unHighlight(egg);
    hideItems(clickPointer);
    // The egg object is destroyed only after its highlight and the pointer are removed. The
    // blocker is then re-enabled for the closing cutscene.
    UnityEngine.Object.Destroy(egg.gameObject);
    enableBlocker(-7.9f);

    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor1-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));

    disableBlocker();
    cameraCtrl.mouseLock = false;
  }

  /// <summary>
  /// Walks the player through the arena zoo and its edit dialog: tapping the zoo, the soul bone and
  /// dino info areas, the Leveling, Growing and Evolute buttons, and the Switch button. It ends
  /// with an exit step whose form depends on whether it is arena reset time.
  /// </summary>
  public IEnumerator arenaDinoTutor03(ArenaDinoTutor tutor)
  {
    harvestAllGhostfire();

    Zoo target = tribalManager.zooManager.ArenaZoo;
    // If the arena dino is not in the zoo yet, the highest-id arena-range dino is moved in first.
    // This way target.dino exists when it is highlighted below.
    if (!tutor.isArenaDinoInZoo)
    {
      List<DinoDynamicInfoObject> dinoList = new List<DinoDynamicInfoObject>();
      dinoList.Clear();
      foreach(DinoDynamicInfoObject dino in dbManager.tribeInfo.dinos)
      {
        if (dino.staticDataID > 500 && dino.staticDataID <= 900)
        {
          dinoList.Add(dino);
        }
      }
      dinoList.Sort((x, y) => -x.id.CompareTo(y.id));

      SystemDialog.showConnectingSplash(0.1f);
      yield return StartCoroutine(target.moveInDino(dinoList[0].id));
      SystemDialog.hideConnectingSplash();
    }

    enableBlocker(-7.9f);
    windowManager.hideNaviBars();
    cameraCtrl.mouseLock = true;

    CutscenePlayer cutscenePlayer = getCutscenePlayer();
    yield return StartCoroutine(moveCameraTo(new Vector2(target.transform.position.x, 2f)));
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor2-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));

    enableBlocker(-7.9f);
    cameraCtrl.showFilter(-5f);
    highlight(target.transform, -8f);
    highlight(target.dino.transform, -8f);
    clickPointer.position = new Vector3(target.transform.position.x + 1f, -0.3f, -9f);

    // Waits until the window manager reports any window showing. The zoo and its dino stay
    // highlighted until then.
    while(!windowManager.isShowing())
    {
      yield return null;
    }
    cameraCtrl.hideFilter();
    unHighlight(target.transform);
    unHighlight(target.dino.transform);
    hideItems(clickPointer);
    
    yield return new WaitForSeconds(0.5f);

    // Every child path looked up on arenaEditDialog here is expected to exist, because each result
    // is used without a null check.
    ArenaEditDialog arenaEditDialog = windowManager.houseDialogs.arenaEditDlg;
    highlight(arenaEditDialog.transform.Find("AttackDinoInfoArea"), -8f);
    highlight(arenaEditDialog.transform.Find("DefendDinoInfoArea"), -8f);
    cameraCtrl.showFilter(-6f);
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor2-2-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));

    Transform btn = arenaEditDialog.transform.Find("AttackDinoInfoArea/SoulBoneEdit");
    stillPointer.position = new Vector3(btn.position.x - 0.6f, btn.position.y + 0.8f, -9.5f);
    // A 180-degree z rotation flips the still pointer so it points down at the button from above.
    stillPointer.localRotation = Quaternion.Euler(0f, 0f, 180f);
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor2-2-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    unHighlight(arenaEditDialog.transform.Find("AttackDinoInfoArea"));
    unHighlight(arenaEditDialog.transform.Find("DefendDinoInfoArea"));

    btn = arenaEditDialog.transform.Find("Leveling");
    stillPointer.position = new Vector3(btn.position.x - 0.1f, btn.position.y + 0.8f, -9.5f);

    highlight(arenaEditDialog.transform.Find("Leveling"), -8f);
    highlight(arenaEditDialog.transform.Find("Growing"), -8f);
    highlight(arenaEditDialog.transform.Find("Evolute"), -8f);
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor2-2-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    unHighlight(arenaEditDialog.transform.Find("Leveling"));
    unHighlight(arenaEditDialog.transform.Find("Growing"));
    unHighlight(arenaEditDialog.transform.Find("Evolute"));

    
    btn = arenaEditDialog.transform.Find("Switch");
    stillPointer.position = new Vector3(btn.position.x - 0.1f, btn.position.y + 0.8f, -9.5f);
    highlight(arenaEditDialog.transform.Find("Switch"), -8f);
    // The Switch collider is off while the lesson waits for a plain click, so that click cannot
    // also trigger Switch. It is turned back on right after the click.
    arenaEditDialog.transform.Find("Switch").GetComponent<BoxCollider2D>().enabled = false;
    setInstructionText(dbManager.localeString("tutorial", "ins542-1"), stillPointer.position + new Vector3(1.6f, 0.77f, 0f));

    yield return StartCoroutine(waitForClick());

    unHighlight(arenaEditDialog.transform.Find("Switch"));
    arenaEditDialog.transform.Find("Switch").GetComponent<BoxCollider2D>().enabled = true;
    hideItems(stillPointer, instructionPanel, instructionPanelBig);

    // Outside arena reset time, the player must close the dialog with ButtonCancel. During reset
    // time, only a different cutscene plays.
    if (!dbManager.isArenaResetTime())
    {
      yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor2-2-4"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));

      Transform exitBtn = arenaEditDialog.transform.Find("ButtonCancel");
      highlight(exitBtn, -8f);
      clickPointer.position = exitBtn.position + new Vector3(0.1f, -0.6f, -1f);
      instructionText.setText(dbManager.localeString("tutorial", "exit"));
      instructionPanel.position = clickPointer.position + new Vector3(-1.6f, 0f, 0f);
      enableBlocker(-7.9f);

      while (true)
      {
        // Advances only when the exit button was the last object and the last event was a tap or a
        // press end. Any other input keeps the loop polling.
        if (cameraCtrl.getLastObject() == exitBtn && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd"))
        {
          break;
        }
        yield return null;
      }
      unHighlight(exitBtn);
    }
    else
    {
      yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor2-2-5"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    }
    cameraCtrl.hideFilter();
    hideItems(clickPointer, instructionPanel);
    windowManager.hideNaviBars();
    disableBlocker();
    cameraCtrl.mouseLock = false;

    // The task is closed only after the UI state has been restored.
    StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, tutor.taskId));
  }

  /// <summary>
  /// Leads the player from the navigation slider to the combat button, then to the arena button in
  /// the combat mode dialog. It then points out the set edit button and the feed panel in the arena
  /// dino select dialog.
  /// </summary>
  public IEnumerator arenaDinoTutor04(ArenaDinoTutor tutor)
  {
    harvestAllGhostfire();

    cameraCtrl.showFilter(-6f);
    setInstructionText(dbManager.localeString("tutorial", "ins540-1"), cameraCtrl.transform.position + new Vector3(0f, 0f, -7f));
    yield return StartCoroutine(waitForClick());
    hideItems(instructionPanel, instructionPanelBig);

    // The combat button lives in the slider menu, so the lesson waits for the player to open the
    // slider first if it is closed.
    if (!windowManager.naviBars.slgSliderPanel.sliderPanel.isMenuOpen)
    {
      yield return StartCoroutine(waitForSliderOpen());
    }

    Transform combat = windowManager.naviBars.slgSliderPanel.combatNaviBar.combatBtn.transform;
    // The combat button ignores taps for secondsForClick while the hint appears. After that, only
    // a tap or press end on that button ends the poll.
    combat.GetComponent<UIScreenButton>().collider2D.enabled = false;
    highlight(combat.transform, -8f);
    clickPointer.position = combat.transform.position + new Vector3(0.2f, -0.44f, -1f);
    setInstructionText(dbManager.localeString("tutorial", "ins501-1"), clickPointer.position + new Vector3(1.6f, 0.17f, 0f));
    yield return new WaitForSeconds(secondsForClick);

    combat.GetComponent<UIScreenButton>().collider2D.enabled = true;
    while (true)
    {
      if (cameraCtrl.getLastObject() == combat && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd"))
      {
        break;
      }
      yield return null;
    }
    hideItems(clickPointer, instructionPanel, instructionPanelBig);
    unHighlight(combat.transform);

    CombatModeSelectDialog combatModeSelectDialog = windowManager.pvpDialogs.combatModeSelectDialog;
    yield return StartCoroutine(isDialogAnimFinished(combatModeSelectDialog));

    CutscenePlayer cutscenePlayer = getCutscenePlayer();

    cameraCtrl.showFilter(-6.0f);
    Transform arenaBtn = combatModeSelectDialog.transform.Find("ArenaBtn");
    highlight(arenaBtn, -8f);
    clickPointer.position = arenaBtn.position + new Vector3(0f, -0.44f, -1f);
    arenaBtn.GetComponent<UIScreenButton>().collider2D.enabled = false;
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor3-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    arenaBtn.GetComponent<UIScreenButton>().collider2D.enabled = true;

    // The tutorial-mode flag is set only during arena reset time. It is cleared once the arena
    // dino select dialog has finished its open animation.
    if(dbManager.isArenaResetTime())
    {
      combatModeSelectDialog.isArenaDinoTutorialMode = true;
    }

    AernaDionSelctDialog arenaDinoSelectDialgo = windowManager.pvpDialogs.aernaDionSelctDialog;
    yield return StartCoroutine(isDialogAnimFinished(arenaDinoSelectDialgo));
    combatModeSelectDialog.isArenaDinoTutorialMode = false;

    unHighlight(arenaBtn);
    hideItems(clickPointer);
    
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor3-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));

    cameraCtrl.showFilter(-7.0f);
    Transform btn = arenaDinoSelectDialgo.transform.Find("DinoCombatInfoPannel/SetEditBtn");
    stillPointer.position = new Vector3(btn.transform.position.x - 0.1f, btn.transform.position.y + 0.8f, -8f);
    stillPointer.localRotation = Quaternion.Euler(0f, 0f, 180f);
    highlight(btn, -8f);
    // The set edit collider, and later the two feed button colliders, are turned off while
    // waitForClick runs. This way the click only advances the lesson, and each collider is turned
    // back on afterwards.
    btn.GetComponent<BoxCollider2D>().enabled = false;
    setInstructionText(dbManager.localeString("tutorial", "ins543-1"), stillPointer.position + new Vector3(0f, 0.77f, 0f));

    yield return StartCoroutine(waitForClick());

    unHighlight(btn);
    btn.GetComponent<BoxCollider2D>().enabled = true;
    btn = arenaDinoSelectDialgo.transform.Find("DinoCombatInfoPannel/FeedPanel");

    stillPointer.position = new Vector3(btn.transform.position.x - 0.1f, btn.transform.position.y + 0.8f, -8f);
    highlight(btn, -8f);
    btn.transform.Find("FoodFeedButton").GetComponent<BoxCollider2D>().enabled = false;
    btn.transform.Find("CloverFeedButton").GetComponent<BoxCollider2D>().enabled = false;
    setInstructionText(dbManager.localeString("tutorial", "ins543-2"), stillPointer.position + new Vector3(0f, 0.77f, 0f));

    yield return StartCoroutine(waitForClick());

    unHighlight(btn);
    btn.transform.Find("FoodFeedButton").GetComponent<BoxCollider2D>().enabled = true;
    btn.transform.Find("CloverFeedButton").GetComponent<BoxCollider2D>().enabled = true;
    hideItems(stillPointer, instructionPanel, instructionPanelBig);

    // The task is closed before the final cutscene plays. This lesson ends with the filter shown
    // at -5 and makes no change to the blocker or mouse lock.
    StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, tutor.taskId));

    if (!dbManager.isArenaResetTime())
    {
      yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor3-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    }
    else
    {
      yield return cutscenePlayer.play(dbManager.cutscenes["ArenaDinoTutor3-4"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    }
    cameraCtrl.showFilter(-5f);
  }

  /// <summary>
  /// Guides the player from the slider's menu button through the main menu to the market's third
  /// page. There it points at the refresh button between two cutscenes.
  /// </summary>
  public IEnumerator arenaMarketTutor(ArenaMarketTutor tutor)
  {
    harvestAllGhostfire();

    enableBlocker(-7.9f);
    windowManager.naviBars.hide();
    cameraCtrl.mouseLock = true;

    CutscenePlayer cutscenePlayer = getCutscenePlayer();
    
    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaMarketTutor1-1"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    
    cameraCtrl.showFilter(-6f);
    windowManager.naviBars.show();
    setInstructionText(dbManager.localeString("tutorial", "ins545-1"), cameraCtrl.transform.position + new Vector3(0f, 0f, -7f));
    yield return StartCoroutine(waitForClick());
    hideItems(instructionPanel, instructionPanelBig);

    if (!windowManager.naviBars.slgSliderPanel.sliderPanel.isMenuOpen)
    {
      yield return StartCoroutine(waitForSliderOpen());
    }

    Transform menuBtn = windowManager.naviBars.slgSliderPanel.menuNaviBar.menuBtn.transform;
    // As with the combat button, the menu button's collider stays off for secondsForClick, and
    // then only a tap or press end on it ends the wait.
    menuBtn.GetComponent<UIScreenButton>().collider2D.enabled = false;
    highlight(menuBtn.transform, -8f);
    clickPointer.position = menuBtn.transform.position + new Vector3(0.2f, -0.44f, -1f);
    setInstructionText(dbManager.localeString("tutorial", "ins510-1"), clickPointer.position + new Vector3(1.6f, 0.17f, 0f));
    yield return new WaitForSeconds(secondsForClick);

    menuBtn.GetComponent<UIScreenButton>().collider2D.enabled = true;
    while (true)
    {
      if (cameraCtrl.getLastObject() == menuBtn && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd"))
      {
        break;
      }
      yield return null;
    }
    hideItems(clickPointer, instructionPanel, instructionPanelBig);
    unHighlight(menuBtn.transform);

    MainMenuDialog mainMenuDialog = windowManager.menuDialogs.mainMenuDialog;
    yield return StartCoroutine(isDialogAnimFinished(mainMenuDialog));

    // In the menu and market steps the blocker sits at -6, in front of the -7.9 used elsewhere,
    // and the highlighted target is raised to -8 above it.
    enableBlocker(-6f);
    Transform market = mainMenuDialog.market;
    // The market's parent is highlighted, but the tap must land on the market transform itself.
    highlight(market.parent, -8f);
    clickPointer.position = market.position + new Vector3(0.2f, -0.44f, -1f);

    while (true)
    {
      if (cameraCtrl.getLastObject() == market.transform && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd"))
      {
        break;
      }
      yield return null;
    }
    unHighlight(market.parent);
    hideItems(clickPointer);

    MarketDialog marketDialog = windowManager.menuDialogs.marketDialog;
    yield return StartCoroutine(isDialogAnimFinished(marketDialog));

    enableBlocker(-6f);
    highlight(marketDialog.marketPageBtn3.transform, -8f);
    clickPointer.position = marketDialog.marketPageBtn3.transform.position + new Vector3(0.2f, -0.44f, -1f);

    while (true)
    {
      if (cameraCtrl.getLastObject() == marketDialog.marketPageBtn3.transform && (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd"))
      {
        break;
      }
      yield return null;
    }
    unHighlight(marketDialog.marketPageBtn3.transform);
    hideItems(clickPointer);

    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaMarketTutor1-2"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    
    Transform btn = marketDialog.marketPage.transform.Find("RefreshBtn");
    // The refresh button is shown with its collider off for half a second and through the last
    // cutscene. It is enabled again only after that cutscene ends.
    btn.GetComponent<BoxCollider2D>().enabled = false;
    highlight(btn, -8f);
    clickPointer.position = btn.position + new Vector3(0.2f, -0.44f, -1f);
    yield return new WaitForSeconds(0.5f);
    
    unHighlight(btn);
    hideItems(clickPointer);

    yield return cutscenePlayer.play(dbManager.cutscenes["ArenaMarketTutor1-3"], new Vector3(cameraCtrl.transform.position.x, 2.1f, -4f));
    btn.GetComponent<BoxCollider2D>().enabled = true;
    
    disableBlocker();
    cameraCtrl.mouseLock = false;

    StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, tutor.taskId));
  }

  /// <summary>
  /// Converts the soul bone rewards of the task without any UI. If the first reward type is not in
  /// the backpack, the task is closed right away, but the method still goes on to the conversion.
  /// </summary>
  public IEnumerator soulBoneTutor01(SoulBoneTutor tutor)
  {
    // This lesson indexes the mission settings by taskId itself, with no - 1 offset.
    if(dbManager.tribeInfo.backpack.Find(x => x.type == dbManager.missionCenter.settings[tutor.taskId].rewards[0].type) == null)
    {
      StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, tutor.taskId));
    }

    List<ItemInfoObject> giftList = new List<ItemInfoObject>();
    giftList.AddRange(dbManager.missionCenter.settings[tutor.taskId].rewards);
    // The reward entries are added to the backpack for the conversion and taken out again once it
    // finishes.
    dbManager.tribeInfo.backpack.AddRange(giftList);

    List<int> exchangeSoulBoneIDList = new List<int>();
    // Expands each reward into one ID per unit of its amount. For example, rewards of type A with
    // amount 3 and type B with amount 1 give the list A, A, A, B.
    for(int i = 0; i < giftList.Count; i++)
    {
      for(int j = 0; j < giftList[i].amount; j++)
      {
        exchangeSoulBoneIDList.Add(giftList[i].type);
      }
    }

    yield return StartCoroutine(DBCconvertSoulBoneExt.convertSoulBone(dbManager, exchangeSoulBoneIDList.ToArray(), null, dbManager.tribeInfo));
    
    // Removes the same entry objects that were added above. Other backpack entries of the same
    // type are left in place.
    for (int i = 0; i < giftList.Count; i++)
    {
      dbManager.tribeInfo.backpack.Remove(giftList[i]);
    }
  }
}
