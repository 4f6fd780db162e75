/*
 * Runs each nation-war dialog as a coroutine "flow" chosen by open() from its first parameter.
 * Each flow opens a child dialog and then polls the public triggers once per frame until one of
 * them ends it. The dialogs' buttons turn those triggers on. startControlFlow and endControlFlow
 * bracket most flows. endControlFlow reads next and back to decide what the WindowManager stack
 * opens afterwards. Flows hand control to another dialog by pushing an entry with
 * windowManager.Add and turning on next. flowControlInAction blocks open() while a flow runs, and
 * initialize() must run before any open().
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NationWarDialogs : DialogEntries
{
  public enum NationWarDialogEntry
  {
    selectOpponent,
    scouting,
    winBattleReward,
    info,
    ranking,
    selectDino
  }

  private NationWarSceneManager nationWarSceneManager;

  public NationWarWinBattleRewardDialog nationWarWinBattleRewardDlg;
  public NationWarInfoDialog nationWarInfoDlg;
  public NationWarRankingDialog nationWarRankingDialog;
  public DinoSelectDialog dinoSelectDialog { get; set; }
  public NationWarSelectOpponentDialog nationWarSelectOpponentDialog;
  public NationWarScoutingDialog nationWarScoutingDialog;
  public NationWarAutoCombatResultDialog nationWarAutoCombatResultDialog;

  private WindowManager windowManager;
  private CameraControl cameraCtrl;
  private DatabaseManager dbManager;

  /// <summary>
  /// True while a flow coroutine owns the screen; open() returns at once while it is set, so two
  /// flows never run together.
  /// </summary>
  private bool flowControlInAction = false;
  /// <summary>
  /// Triggers are turned on by dialog buttons (exit also by the full-screen collider) and polled by
  /// the flow loops; each flow resets the ones it reads before waiting, so an earlier press does
  /// not end it.
  /// </summary>
  public CoroutineUtility.Trigger next           = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger back           = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger exit           = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger refresh        = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger scouting       = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger selectDino     = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger attack         = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger autoAtk        = new CoroutineUtility.Trigger();
  public CoroutineUtility.Trigger shop           = new CoroutineUtility.Trigger();

  /// <summary>
  /// Full-screen collider behind the dialogs; it is enabled only during a flow, so taps outside a
  /// dialog reach exit only then.
  /// </summary>
  public Collider2D collider2D { get; private set; }

  /// <summary>
  /// Caches the runtime singletons, wires the collider and initializes every child dialog; open()
  /// depends on all of these being set.
  /// </summary>
  public void initialize()
  {
    windowManager = WindowManager.getRuntime();
    cameraCtrl = CameraControl.getRuntime();
    dbManager = DatabaseManager.getRuntime();
    nationWarSceneManager = NationWarSceneManager.getRuntime();

    UIEventListener.setToFullScreen(GetComponent<BoxCollider2D>());
    collider2D = GetComponent<Collider2D>();
    collider2D.enabled = false;

    UIEventListener listener = GetComponent<UIEventListener>();
    // Both a tap and a press end on the backdrop turn on exit, which the flows treat as closing
    // without reopening anything.
    listener.OnTapDelegateList += exit.turnOn;
    listener.OnPressEndDelegateList += exit.turnOn;

    nationWarWinBattleRewardDlg.initialize();
    nationWarInfoDlg.initialize();
    nationWarRankingDialog.initialize();
    nationWarSelectOpponentDialog.initialize();
    nationWarScoutingDialog.initialize(windowManager);
    nationWarAutoCombatResultDialog.initialize();
    
    // The dino picker is created from a Resources prefab and parented under this object, so it
    // moves and hides with the other nation-war dialogs.
    dinoSelectDialog = Instantiate(Resources.Load<Transform>("UI/PvPDialog/DinoSelectDialog")).GetComponent<DinoSelectDialog>();
    dinoSelectDialog.transform.parent = transform;
    dinoSelectDialog.transform.localPosition = new Vector3(0, -0.2f, -0.1f);
    dinoSelectDialog.initialize();
  }

  /// <summary>
  /// param[0] selects the flow and the rest are cast per entry: selectOpponent (station, int[] dino
  /// IDs), scouting (opponent index), ranking (country ID), selectDino (station, int[] dino IDs,
  /// slot). A wrong type throws at the cast.
  /// </summary>
  public override void open(params object[] param)
  {
    if (flowControlInAction)
      return;

    if (param != null && param.Length > 0)
    {
      switch ((NationWarDialogEntry)param[0])
      {
        case NationWarDialogEntry.selectOpponent:
          StartCoroutine(selectOppoentDialogFlowControl((int)param[1], (int[])param[2]));
          break;

        case NationWarDialogEntry.scouting:
          StartCoroutine(scoutingDialogFlowControl((int)param[1]));
          break;

        case NationWarDialogEntry.winBattleReward:
          StartCoroutine(nationWarWinBattleRewardDialogFlowControl());
          break;

        case NationWarDialogEntry.info:
          StartCoroutine(nationWarInfoDialogFlowControl());
          break;

        case NationWarDialogEntry.ranking:
          StartCoroutine(nationWarRankingDialogFlowControl((int)param[1]));
          break;
          
        case NationWarDialogEntry.selectDino:
          StartCoroutine(selectDinoFlowControl((int)param[1], (int[])param[2], (int)param[3]));
          break;
      }
    }
  }

  /// <summary>
  /// Shared setup: clears the navigation triggers, marks a flow as active, enables the backdrop
  /// collider, hides the nav bars and shows the camera filter.
  /// </summary>
  private void startControlFlow()
  {
    next.reset();
    back.reset();
    exit.reset();
    flowControlInAction = true;
    collider2D.enabled = true;
    windowManager.hideNaviBars();
    cameraCtrl.showFilter(-5);
  }

  /// <summary>
  /// With next on, the entry a flow just pushed is opened. With back on, the current entry is
  /// popped and the one beneath reopened. Otherwise, as after exit, the whole stack is cleared.
  /// </summary>
  private void endControlFlow()
  {
    flowControlInAction = false;
    collider2D.enabled = false;
    cameraCtrl.hideFilter();
    windowManager.showNaviBars();

    if (next.isOn())
      windowManager.openLastDialog();
    else if (back.isOn())
    {
      windowManager.popLastDialog();
      windowManager.openLastDialog();
    }
    else
      windowManager.clearStack();
  }

  /// <summary>
  /// Stations are 1-based and opponents are cached three per station, so station s uses indices
  /// 3s-3 to 3s-1. The action triggers are cleared first so a press from an earlier visit is not
  /// acted on.
  /// </summary>
  private IEnumerator selectOppoentDialogFlowControl(int station, int[] selectedDinoIDs)
  {
    scouting.reset();
    selectDino.reset();
    refresh.reset();
    attack.reset();
    autoAtk.reset();
    shop.reset();

    // Make sure data is ready
    if (dbManager.nationWarOpponentSummaries.Count < station * 3 || dbManager.nationWarOpponentSummaries[station * 3 - 3] == null)
    {
      // Example: for station 2 the list must hold at least 6 entries and index 3 must be non-null;
      // otherwise the station's opponents are read from the server behind a splash before the
      // dialog opens.
      SystemDialog.showConnectingSplash(0.1f);
      yield return StartCoroutine(dbManager.readNationWarList(station, false));
      SystemDialog.hideConnectingSplash();
    }

    startControlFlow();
    nationWarSelectOpponentDialog.open(windowManager.animationTrigger.isOn(), station, selectedDinoIDs);
    // Triggers are checked in a fixed order and only the first one on is handled in a frame;
    // branches that leave the dialog break out of the loop, and the others continue so the player
    // stays in it.
    while (true)
    {
      if (refresh.isOn())
      {
        // A refresh costs soul gems; when the balance is short, the player is offered the cash
        // store instead.
        if (dbManager.tribeInfo.soulGem < dbManager.nationWarRefreshOpponentCost)
        {
          int result = -1;
          yield return StartCoroutine(SystemDialog.yesNoDialog(string.Format(dbManager.localeString("dialogs", "notEnoughSoulGem"), dbManager.nationWarRefreshOpponentCost, dbManager.tribeInfo.soulGem), (int res) => { result = res; }));
          if (result == 1)
          {
            // Pushing the store entry and setting next makes endControlFlow open the store after
            // this dialog closes.
            windowManager.Add("storeDialogs", StoreDialogs.StoreDialogEntry.cashStore);
            next.turnOn();
            break;
          }
          continue;
        }
        else
        {
          int res = -1;
          yield return StartCoroutine(SystemDialog.confirmSpendSoulgemDialog(
            dbManager.localeString("dialogs", "nationWar", "confirmRefresh"),
            dbManager.nationWarRefreshOpponentCost,
            (int result) => { res = result; }));
          
          if (res == 1)
          {
            SystemDialog.showConnectingSplash(0.1f);
            // The list is re-read with the refresh flag set, and only after that read are the
            // local gem balance reduced and the three selected slots cleared, since the new
            // opponents invalidate earlier picks.
            yield return StartCoroutine(dbManager.readNationWarList(station, true));
            dbManager.tribeInfo.soulGem -= dbManager.nationWarRefreshOpponentCost;
            selectedDinoIDs[0] = -1;
            selectedDinoIDs[1] = -1;
            selectedDinoIDs[2] = -1;
            nationWarSelectOpponentDialog.show();
            SystemDialog.hideConnectingSplash();

            dbManager.missionCenter.updateMissionProgress(MissionCenter.MissionGroup.limitedConsumeSoulgem, dbManager.nationWarRefreshOpponentCost);
          }
          else continue;
        }

      }
      else if (attack.isOn())
      {
        // Once the battles used reach the daily total, an extra batch has to be bought with soul
        // gems before attacking.
        if (dbManager.nationWarStatus.nationWarTimes >= dbManager.totalNWTimes)
        {
          int result = -1;
          if (dbManager.tribeInfo.soulGem < dbManager.nationWarTimesCost)
          {
            yield return StartCoroutine(SystemDialog.yesNoDialog(string.Format(dbManager.localeString("dialogs", "notEnoughPVPTimesNorSoulgem"), dbManager.nationWarTimesCost, dbManager.tribeInfo.soulGem), (int res) => { result = res; }));
            if (result == 1)
            {
              windowManager.Add("storeDialogs", StoreDialogs.StoreDialogEntry.cashStore);
              next.turnOn();
              break;
            }
            continue;
          }
          else
          {
            yield return StartCoroutine(SystemDialog.yesNoDialog(string.Format(dbManager.localeString("dialogs", "confirmPurchasePVPTimes"), dbManager.nationWarTimesCost), (int res) => { result = res; }));
            if (result == 1)
            {
              // The purchase request runs on its own coroutine without being awaited; the local
              // counters are adjusted at once, and lowering nationWarTimes by the bought amount
              // frees that many attempts.
              StartCoroutine(dbManager.buyNationWar());
              dbManager.nationWarStatus.nationWarTimes -= dbManager.nationWarTimesAmount;
              dbManager.tribeInfo.soulGem -= dbManager.nationWarTimesCost;

              dbManager.missionCenter.updateMissionProgress(MissionCenter.MissionGroup.limitedConsumeSoulgem, dbManager.nationWarTimesCost);
            }
            else continue;
          }
        }
        // Move main dino to first
        TribalInfoObject.swapDinoToFirst(dbManager.tribeInfo.dinos, selectedDinoIDs[0]);

        // Set battle target and start challenge
        dbManager.currentNationWarSession = station * 3 - 3;
        // Copies the three chosen dinos into the battle slots and sets every result slot to -1
        // before the battle scene starts.
        for (int i = 0; i < 3; ++i)
        {
          dbManager.nationWarDinos[i] = selectedDinoIDs[i];
          dbManager.nationWarResults[i] = -1;
        }
        // The scene receives the summary and tribe of the station's first opponent, at index 3s-3.
        dbManager.pvpSetInfoObject = dbManager.nationWarOpponentSummaries[dbManager.currentNationWarSession];
        dbManager.enemyTribeInfo = dbManager.nationWarOpponentTribes[dbManager.currentNationWarSession];

        if (dbManager.gameSettings.bgm)
          cameraCtrl.GetComponent<BGMspeaker>().stop();
        yield return StartCoroutine(cameraCtrl.fadeOut());
          
        // After the scene load the loop breaks with neither next nor back set, so endControlFlow
        // clears the dialog stack.
        LoadingScreen.loadNextScene("PVPTest", string.Empty);

        break;
      }
      else if (autoAtk.isOn())
      {
        // Same purchase checks as a manual attack, because an auto attack also uses up one battle.
        if (dbManager.nationWarStatus.nationWarTimes >= dbManager.totalNWTimes)
        {
          int result = -1;
          if (dbManager.tribeInfo.soulGem < dbManager.nationWarTimesCost)
          {
            yield return StartCoroutine(SystemDialog.yesNoDialog(string.Format(dbManager.localeString("dialogs", "notEnoughPVPTimesNorSoulgem"), dbManager.nationWarTimesCost, dbManager.tribeInfo.soulGem), (int res) => { result = res; }));
            if (result == 1)
            {
              windowManager.Add("storeDialogs", StoreDialogs.StoreDialogEntry.cashStore);
              next.turnOn();
              break;
            }
            continue;
          }
          else
          {
            yield return StartCoroutine(SystemDialog.yesNoDialog(string.Format(dbManager.localeString("dialogs", "confirmPurchasePVPTimes"), dbManager.nationWarTimesCost), (int res) => { result = res; }));
            if (result == 1)
            {
              StartCoroutine(dbManager.buyNationWar());
              dbManager.nationWarStatus.nationWarTimes -= dbManager.nationWarTimesAmount;
              dbManager.tribeInfo.soulGem -= dbManager.nationWarTimesCost;

              dbManager.missionCenter.updateMissionProgress(MissionCenter.MissionGroup.limitedConsumeSoulgem, dbManager.nationWarTimesCost);
            }
            else continue;
          }
        }

        int session = station * 3 - 3;
        dbManager.currentNationWarSession = session;

        // Wins are recorded before the results so that a rise in wins can be detected afterwards.
        int prvWin = dbManager.nationWarStatus.wins;

        int[] results = new int[3];
        long[] memberIDs = new long[3];
        for (int i = 0; i < 3; ++i)
        {
          // Each of the three fights is rolled against that card's win ratio. Example: a ratio of
          // 0.86 wins when Random.Range returns below 0.86, giving 1, and otherwise gives -1.
          results[i] = (Random.Range(0f, 1f) < nationWarSelectOpponentDialog.winRatio[i]) ? 1 : -1;
          dbManager.nationWarResults[i] = results[i];
          memberIDs[i] = dbManager.nationWarOpponentTribes[session + i].memberID;
        }

        // Reporting the results is not awaited; the battle count is increased locally straight
        // away.
        StartCoroutine(dbManager.endNationWar(station, memberIDs, selectedDinoIDs, results, true));
        dbManager.nationWarStatus.nationWarTimes++;

        nationWarSceneManager.handleNationWarResult();

        // Auto combat result
        nationWarSelectOpponentDialog.hide();
        // The opponent dialog is hidden while the result dialog's coroutine runs, and the flow
        // resumes only when that dialog finishes.
        yield return StartCoroutine(nationWarAutoCombatResultDialog.open(station, selectedDinoIDs, results));

        // Clearing the station's three cached opponents makes the data check at the start of the
        // next visit reload the list.
        for (int i = 0; i < 3; ++i)
        {
          dbManager.nationWarOpponentSummaries[session + i] = null;
          dbManager.nationWarOpponentTribes[session + i] = null;
          dbManager.nationWarOpponentGuildList[session + i] = null;
        }

        // The ranking reward UI runs only when this auto attack raised the win count.
        if (dbManager.nationWarStatus.wins > prvWin)
          yield return StartCoroutine(nationWarSceneManager.updateSelfRankingRewardWithUI(prvWin, dbManager.nationWarStatus.wins));

        break;
      }
      else if (scouting.isOn())
      {
        // The scouting entry carries an absolute opponent index, station offset plus the card's
        // activatedID (0 to 2), and the screen fades out before the scouting flow takes over.
        windowManager.Add("nationWarDialogs", NationWarDialogEntry.scouting, station * 3 - 3 + nationWarSelectOpponentDialog.activatedID);
        next.turnOn();
        yield return StartCoroutine(cameraCtrl.fadeOut());
        cameraCtrl.snapTo = null;
        break;
      }
      else if (selectDino.isOn())
      {
        // The count of filled slots is compared with the eligible dinos (dinoZooID > 0 and
        // discoverId < 0). Example: 3 eligible with 2 chosen leaves 1 and opens the picker; 2
        // eligible with 2 chosen shows the noDino message.
        int selectedCnt = 0;
        foreach (int id in selectedDinoIDs)
        {
          if (id != -1)
            selectedCnt++;
        }

        int dinoCnt = 0;
        foreach (DinoDynamicInfoObject dino in dbManager.tribeInfo.dinos)
        {
          if (dino.dinoZooID > 0 && dino.discoverId < 0)
            dinoCnt++;
        }

        if (dinoCnt - selectedCnt < 1)
        {
          yield return StartCoroutine(SystemDialog.confirmDialog(dbManager.localeString("dialogs", "nationWar", "noDino"), string.Empty));
          continue;
        }
        else
        {
          // The picker entry carries the station, the shared selection array and the card's
          // activatedID as the slot to fill.
          windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectDino, station, selectedDinoIDs, nationWarSelectOpponentDialog.activatedID);
          next.turnOn();
          break;
        }
      }
      else if (shop.isOn())
      {
        windowManager.Add("storeDialogs", StoreDialogs.StoreDialogEntry.shop);
        next.turnOn();
        break;
      }
      else if (exit.isOn())
      {
        break;
      }
      else if (back.isOn())
      {
        back.turnOn();
        break;
      }


      yield return null;
    }

    // Closing before endControlFlow ensures whichever dialog endControlFlow reopens is the only
    // one open.
    nationWarSelectOpponentDialog.close();
    endControlFlow();
  }

  /// <summary>
  /// This flow does not call startControlFlow: the backdrop collider stays off and no filter is
  /// shown. Camera x, mouse boundary and wind are saved so they can be restored when scouting ends.
  /// </summary>
  private IEnumerator scoutingDialogFlowControl(int activatedID)
  {
    float cameraX = cameraCtrl.transform.position.x;

    cameraCtrl.moveTo(new Vector2(0, cameraCtrl.transform.position.y), true);

    Rect curBoundary = new Rect(cameraCtrl.mouseBoundary);
    Wind curWind = cameraCtrl.wind;

    TribalManager scoutingTribe = null;
    // The opponent's tribe is built by a TribeCreator added to this object; the callback hands
    // back its manager, whose boundary then limits camera dragging.
    yield return StartCoroutine(gameObject.AddComponent<TribeCreator>().create(
      dbManager.nationWarOpponentTribes[activatedID], dbManager.nationWarOpponentGuildList[activatedID], TribeCreator.InstantiateOption.Scouting, dbManager.tribeInfo.photoID_Background,
      (TribalManager m) => { scoutingTribe = m; }));
    cameraCtrl.mouseBoundary = scoutingTribe.tribalBoundary;

    //open dialog
    flowControlInAction = true;
    back.reset();
    windowManager.hideNaviBars();
    nationWarScoutingDialog.open(activatedID);

    // One frame passes between opening the dialog and moving the camera, and another before the
    // fade-in begins.
    yield return null;

    cameraCtrl.moveTo(new Vector2(scoutingTribe.houseManager.getLastHousePosition().x + 3.4f + 1, cameraCtrl.transform.position.y), true);
    yield return null;

    yield return StartCoroutine(cameraCtrl.fadeIn());
    // Only back ends scouting; exit is neither reset nor checked here.
    while (true)
    {
      if (back.isOn())
      {
        back.turnOn();
        break;
      }

      yield return null;
    }

    // The camera state is restored and the built tribe destroyed; with back on, endControlFlow
    // pops the scouting entry and reopens the entry beneath it.
    yield return StartCoroutine(cameraCtrl.fadeOut());
    windowManager.showNaviBars();
    nationWarScoutingDialog.close();
    cameraCtrl.moveTo(new Vector2(cameraX, cameraCtrl.transform.position.y), true);
    cameraCtrl.mouseBoundary = curBoundary;
    cameraCtrl.wind = curWind;
    scoutingTribe.destroy();
    endControlFlow();
    yield return StartCoroutine(cameraCtrl.fadeIn());
  }

  /// <summary>
  /// Ends on exit, which clears the stack, or on back, which returns to the previous entry.
  /// </summary>
  private IEnumerator nationWarWinBattleRewardDialogFlowControl()
  {
    startControlFlow();
    nationWarWinBattleRewardDlg.open(windowManager.animationTrigger.isOn());
    while (true)
    {
      if (exit.isOn())
        break;
      if (back.isOn())
      {
        back.turnOn();
        break;
      }
      yield return null;
    }
    nationWarWinBattleRewardDlg.close();
    endControlFlow();
  }

  private IEnumerator nationWarRankingDialogFlowControl(int countryID)
  {
    startControlFlow();
    nationWarRankingDialog.open(windowManager.animationTrigger.isOn(), countryID);
    while (true)
    {
      if (exit.isOn())
        break;
      if (back.isOn())
      {
        back.turnOn();
        break;
      }
      yield return null;
    }
    nationWarRankingDialog.close();
    endControlFlow();
  }

  /// <summary>
  /// Only exit is checked here, so closing this dialog always clears the dialog stack.
  /// </summary>
  private IEnumerator nationWarInfoDialogFlowControl()
  {
    startControlFlow();
    nationWarInfoDlg.open(windowManager.animationTrigger.isOn());
    while (true)
    {
      if (exit.isOn())
        break;
      yield return null;
    }
    nationWarInfoDlg.close();
    endControlFlow();
  }

  /// <summary>
  /// Repeats the setup from startControlFlow but leaves exit untouched. Dinos already placed in
  /// other slots go into the filter's tabuIDs so they cannot be picked again.
  /// </summary>
  private IEnumerator selectDinoFlowControl(int station, int[] selectedDino, int id)
  {
    back.reset();
    next.reset();
    flowControlInAction = true;
    collider2D.enabled = true;
    windowManager.hideNaviBars();
    cameraCtrl.showFilter(-5);

    DinoFilter filter = DinoFilter.filterForBattle();
    foreach (int i in selectedDino)
    {
      if (i != -1)
        filter.tabuIDs.Add(i);
    }
    int result = -1;

    // The picker reads pvpSetInfoObject, so one is created if missing and its mode set to nation
    // war before opening.
    if (dbManager.pvpSetInfoObject == null)
      dbManager.pvpSetInfoObject = new PvPSetInfoObject();
    dbManager.pvpSetInfoObject.pvpMode = PvpModeSet.nationWar;

    yield return StartCoroutine(dinoSelectDialog.open(windowManager.animationTrigger.isOn(), -1, filter, (int res) => { result = res; }));

    // Removes this picker entry from the stack; the later branches decide what is pushed or
    // reopened.
    windowManager.popLastDialog();

    // A positive result is a dino ID. It is stored in the slot, the old opponent entry is popped
    // and a new one with the updated array pushed, and back makes the final step reopen it.
    if (result > 0)
    {
      selectedDino[id] = result;

      windowManager.popLastDialog();
      windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectOpponent, station, selectedDino);
      back.turnOn();
    }
    else if (result == -2)
    {
      back.turnOn();
    }
    else if (result == -5)  // to shop
    {
      // Each detour pushes the picker entry back before the destination, so the destination is
      // opened now with the picker below it on the stack.
      windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectDino, station, selectedDino, id);
      windowManager.Add("storeDialogs", StoreDialogs.StoreDialogEntry.shop);
      next.turnOn();
    }
    else if (result == -6)  // to rune
    {
      RuneFilter runeFilter = new RuneFilter(new RuneFilterType[] { RuneFilterType.runeForInit });

      windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectDino, station, selectedDino, id);
      windowManager.Add("dinoDialogs", DinoDialogs.DinoDialogEntry.runeEdit, dbManager.tribeInfo.dinos[0], runeFilter);
      next.turnOn();
    }
    else if (result == -7)  // to item
    {
      windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectDino, station, selectedDino, id);
      windowManager.Add("dinoDialogs", DinoDialogs.DinoDialogEntry.itemEdit, dbManager.tribeInfo.dinos[0]);
      next.turnOn();
    }
    else if (result == -8)  // to soul
    {
      windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectDino, station, selectedDino, id);
      windowManager.Add("dinoDialogs", DinoDialogs.DinoDialogEntry.soulEquip, dbManager.tribeInfo.dinos[0]);
      next.turnOn();
    }
    else if (result == -10)  // to warrior
    {
      windowManager.Add("nationWarDialogs", NationWarDialogEntry.selectDino, station, selectedDino, id);
      windowManager.Add("dinoDialogs", DinoDialogs.DinoDialogEntry.warriorEdit, dbManager.tribeInfo.dinos[0]);
      next.turnOn();
    }
    else
      windowManager.clearStack();

    flowControlInAction = false;
    collider2D.enabled = false;
    windowManager.showNaviBars();
    cameraCtrl.hideFilter();

    // Here the stack is not popped again, because the branches above already arranged it.
    if (back.isOn() || next.isOn())
      windowManager.openLastDialog();
  }
}
