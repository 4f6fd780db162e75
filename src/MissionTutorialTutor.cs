/*
 * Runs step-by-step tutorials for the combat menus. Each coroutine dims the scene with a camera
 * filter, shows localized instruction text, highlights the controls being explained and waits
 * either for a click-through or for a real tap on a named button. initialize caches cameraCtrl,
 * windowManager and dbManager, so it must run before any tutorial coroutine, since every one of
 * them dereferences those fields. All steps share the pointer, the instruction panels and the
 * highlight bookkeeping, so each step hides and unhighlights what it showed before the next step
 * positions them again. Every tutorial, including reportTutor's early exit, ends by setting the
 * filter to -5, turning back on any colliders it switched off, and starting closeTeachingTask with
 * its own number (501 to 504) without waiting for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MissionTutorialTutor : MonoBehaviour
{
    /// <summary>
    /// Opening and closing rich-text tags for a red colour with full alpha, meant to wrap a span of
    /// text.
    /// </summary>
    private string colorHead = "<color=#ff0000ff>";
    private string colorEnd = "</color>";
    private CameraControl cameraCtrl;
    private WindowManager windowManager;
    private DatabaseManager dbManager;
    private MissionCenter missionCenter;

    /// <summary>
    /// The delay, in seconds, between showing the pointer on a button and turning that button's
    /// collider back on, so an early tap cannot skip the step.
    /// </summary>
    private float secondsForClick = 0.5f;

    /// <summary>
    /// Both manager components are looked up on this object in initialize; if it is not found, they
    /// keep whatever value they had before.
    /// </summary>
    private GameObject managers;
    public TribalManager tribalManager;

    private SLGtribalManager slgTribalManager;

    /// <summary>
    /// The blocker's touch events are routed to UIEventListener's block handlers in initialize.
    /// enableBlocker(-8.1f) is called after highlights made at -8, so the blocker sits at a lower z
    /// than the highlighted controls.
    /// </summary>
    public Transform blocker;
    public Transform clickPointer;
    public Transform stillPointer;
    public Transform dragPointerStill;
    public Transform dragPointerA;
    public Transform dragPointerB;
    public Transform dragPointerC;
    public Transform dragPointerD;

    /// <summary>
    /// There are two instruction panels, a normal one and a big one. Steps call hideItems on both,
    /// so whichever one setInstructionText used gets hidden.
    /// </summary>
    public Transform instructionPanel;
    public TextMeshEx instructionText;
    public Transform instructionPanelBig;
    public TextMeshEx instructionTextBig;
    public CutsceneTalkBubble talkBubble;

    /// <summary>
    /// Public triggers, created together with the instance so they exist before initialize runs.
    /// </summary>
    public CoroutineUtility.Trigger enterHouse = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger draggingLaborTutorial = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger catchNewPeople = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger speedUpTutorial = new CoroutineUtility.Trigger();
    public CoroutineUtility.Trigger harvestTutorial = new CoroutineUtility.Trigger();

    /// <summary>
    /// Created in initialize with a reference back to this tutor.
    /// </summary>
    public MissionFSM missionFSM;
    /// <summary>
    /// Keyed by highlighted transform; the stored Vector3 is the position unHighlight restores,
    /// so each highlight should be matched by an unHighlight on the same transform.
    /// </summary>
    Dictionary<Transform, Vector3> highlightNotes = new Dictionary<Transform, Vector3>();
    CutscenePlayer _cutscenePlayer;

    public void initialize()
    {
        // Runtime singletons are fetched here rather than in field initializers; the tutorial
        // coroutines depend on all four.
        cameraCtrl = CameraControl.getRuntime();
        windowManager = WindowManager.getRuntime();
        dbManager = DatabaseManager.getRuntime();
        missionCenter = dbManager.missionCenter;

        // A failed lookup by name is tolerated: both manager components are then simply not
        // assigned.
        managers = GameObject.Find("Managers");
        if (managers != null)
        {
            tribalManager = managers.GetComponent<TribalManager>();
            slgTribalManager = managers.GetComponent<SLGtribalManager>();
        }

        // The bubble is initialized before the hide call below acts on it.
        talkBubble.initialize(null);

        // AddAllMissions runs right after construction, so the state machine holds every mission
        // before anything else touches it.
        missionFSM = new MissionFSM(this);
        missionFSM.AddAllMissions();

        // Handlers are added with +=, so each call to initialize adds another set to the blocker's
        // listener. The blocker then starts out disabled until a tutorial enables it.
        UIEventListener listener = blocker.GetComponent<UIEventListener>();
        listener.OnTouchStartDelegateList += new VoidDelegate(UIEventListener.blockTouchStartEvent);
        listener.OnPressStartDelegateList += new FloatDelegate(UIEventListener.blockPressStartEvent);
        listener.OnDragStartDelegateList += new VectorDelegate(UIEventListener.blockDragEvent);
        listener.OnTapDelegateList += new VoidDelegate(UIEventListener.blockTapEvent);
        listener.OnPressEndDelegateList += new VoidDelegate(UIEventListener.blockPressEndEvent);
        listener.OnDeepPressDelegateList += new DeepPressDelegate(UIEventListener.blockDeepPressEvent);
        disableBlocker();

        talkBubble.hide();
    }

    /// <summary>
    /// 首次掃蕩的教學
    /// </summary>
    public IEnumerator raidTutor()
    {
        // The opening pattern is shared by all four tutorials: harvest, dim to -6, show the intro
        // text in front of the camera and wait for a click before touching the navigation bar.
        harvestAllGhostfire();
        cameraCtrl.showFilter(-6);
        setInstructionText(dbManager.localeString("tutorial", "ins501-0"), cameraCtrl.transform.position + new Vector3(0, 0, -7));
        yield return StartCoroutine(waitForClick());
        hideItems(instructionPanel, instructionPanelBig);
        SLGsliderPanel slgSliderPanel = windowManager.naviBars.slgSliderPanel;

        // The combat button is on the slider menu, so the menu must be open before its transform
        // is used for the highlight and pointer positions.
        if (!slgSliderPanel.sliderPanel.isMenuOpen) yield return StartCoroutine(waitForSliderOpen());
        Transform combat = slgSliderPanel.combatNaviBar.combatBtn.transform;
        // The collider stays off while the highlight and pointer appear, then is turned back on
        // after secondsForClick (0.5 s).
        combat.GetComponent<BoxCollider2D>().enabled = false;

        highlight(combat.transform, -8f);
        clickPointer.position = combat.transform.position + new Vector3(0.2f, -0.44f, -1f);
        setInstructionText(dbManager.localeString("tutorial", "ins501-1"), clickPointer.position + new Vector3(1.6f, 0.17f, 0));
        yield return new WaitForSeconds(secondsForClick);
        combat.GetComponent<BoxCollider2D>().enabled = true;

        // Polls each frame until the last event recorded by the camera is a tap or press-end on
        // the combat button itself; taps elsewhere are ignored.
        while (true)
        {
            if (cameraCtrl.getLastObject() == combat)
            {
                if (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")
                {
                    break;
                }
            }
            yield return null;
        }

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(combat);

        // Highlights are placed only after the dialog's opening animation is done, because the
        // button positions are read from it.
        yield return StartCoroutine(isDialogAnimFinished(windowManager.pvpDialogs.combatModeSelectDialog));

        cameraCtrl.showFilter(-6f);
        Transform raidBtn = windowManager.pvpDialogs.combatModeSelectDialog.raidBtn.transform;
        highlight(raidBtn, -8f);
        // The raid button stays unclickable through the explanation steps that follow, until the
        // end of the tutorial. Each explanatory step positions its text relative to raidBtn with x
        // offsets -1, 0 and +1.
        raidBtn.GetComponent<UIScreenButton>().collider2D.enabled = false;
        setInstructionText(dbManager.localeString("tutorial", "ins501-2"), raidBtn.position + new Vector3(0, -2f, -1f));
        yield return StartCoroutine(waitForClick());

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(raidBtn);

        Transform raidNumberOfTimes = windowManager.pvpDialogs.combatModeSelectDialog.raidNumOfTimes.transform;
        highlight(raidNumberOfTimes, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins501-3"), raidBtn.position + new Vector3(-1f, -2f, -1f));
        yield return StartCoroutine(waitForClick());

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(raidNumberOfTimes);

        Transform raidCost = windowManager.pvpDialogs.combatModeSelectDialog.raidCost.transform;
        Transform goldIcon = windowManager.pvpDialogs.combatModeSelectDialog.goldSmall.transform;
        // Cost and gold icon are highlighted together and explained in one step.
        highlight(raidCost, -8f);
        highlight(goldIcon, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins501-4"), raidBtn.position + new Vector3(1f, -2f, -1f));
        yield return StartCoroutine(waitForClick());

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(goldIcon, raidCost);

        // The closing text is centred on the camera by setting the panel directly, without going
        // through setInstructionText.
        instructionText.setText(dbManager.localeString("tutorial", "ins501-5"));
        instructionPanel.position = cameraCtrl.transform.position + new Vector3(0f, 0f, -7f);
        raidBtn.GetComponent<UIScreenButton>().collider2D.enabled = false;
        yield return StartCoroutine(waitForClick());

        unHighlight(raidCost, goldIcon);
        cameraCtrl.showFilter(-5f);
        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        // closeTeachingTask runs as its own coroutine; raidTutor does not wait for it before it
        // turns the raid button back on and finishes.
        StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, 501));
        raidBtn.GetComponent<UIScreenButton>().collider2D.enabled = true;
    }

    /// <summary>
    /// 戰鬥紀錄的教學
    /// </summary>
    public IEnumerator reportTutor()
    {
        // Same intro sequence as raidTutor, with the 502 text keys.
        harvestAllGhostfire();
        cameraCtrl.showFilter(-6);
        setInstructionText(dbManager.localeString("tutorial", "ins502-0"), cameraCtrl.transform.position + new Vector3(0, 0, -7));
        yield return StartCoroutine(waitForClick());
        hideItems(instructionPanel, instructionPanelBig);

        SLGsliderPanel slgSliderPanel = windowManager.naviBars.slgSliderPanel;
        if (!slgSliderPanel.sliderPanel.isMenuOpen) yield return StartCoroutine(waitForSliderOpen());
        Transform record = slgSliderPanel.combatNaviBar.recordBtn.transform;
        // The record button uses the same pattern: collider off, highlight and pointer placed,
        // wait secondsForClick, collider on, then poll for the tap.
        record.GetComponent<UIScreenButton>().collider2D.enabled = false;

        highlight(record.transform, -8f);
        clickPointer.position = record.transform.position + new Vector3(0.2f, -0.44f, -1f);
        setInstructionText(dbManager.localeString("tutorial", "ins502-1"), clickPointer.position + new Vector3(1.6f, 0.17f, 0));
        yield return new WaitForSeconds(secondsForClick);
        record.GetComponent<UIScreenButton>().collider2D.enabled = true;


        while (true)
        {
            if (cameraCtrl.getLastObject() == record)
            {
                if (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")
                {
                    break;
                }
            }
            yield return null;
        }

        hideItems(clickPointer, instructionPanel);
        unHighlight(record);

        CombatRecordDialog recordDialog = windowManager.pvpDialogs.combatRecordDialog;

        // The record dialog must finish animating before its own transform is used to place the
        // next text.
        yield return StartCoroutine(isDialogAnimFinished(recordDialog));

        cameraCtrl.showFilter(-6f);
        setInstructionText(dbManager.localeString("tutorial", "ins502-2"), recordDialog.transform.position + new Vector3(0, 0, -1f));
        yield return StartCoroutine(waitForClick());

        // The raid tab inside the record dialog is not disabled; the loop below waits for the
        // player to tap it, which is expected to fill the record list used next.
        highlight(recordDialog.raidBtn.transform, -8f);
        clickPointer.position = (recordDialog.raidBtn.transform.position + new Vector3(0.2f, -0.44f, -1f));
        setInstructionText(dbManager.localeString("tutorial", "ins502-21"), recordDialog.raidBtn.transform.position + new Vector3(0, 0.8f, -1f));
        while (true)
        {
            if (cameraCtrl.getLastObject() == recordDialog.raidBtn.transform)
            {
                if (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")
                {
                    break;
                }
            }
            yield return null;
        }

        hideItems(clickPointer, instructionPanel);
        unHighlight(recordDialog.raidBtn.transform);
        // From here on the blocker, at z -8.1, covers input for the remaining click-through steps;
        // every exit path after this calls disableBlocker.
        enableBlocker(-8.1f);

        // getFirstItem supplies the row used for the attacker, replay, revenge and try-again
        // highlights that follow.
        CombatRecordDisplay recordDisplay = recordDialog.pvpRecordPage.combatRecordScrollAdder.getFirstItem();
        // With no raid record there is no row to point at: the lesson ends as the normal path does.
        if (recordDisplay == null)
        {
            cameraCtrl.showFilter(-5f);
            disableBlocker();
            hideItems(clickPointer, instructionPanel, instructionPanelBig);
            StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, 502));
            yield break;
        }

        // Attacker button and first record row are explained together; each later step
        // unhighlights the previous group before highlighting the next.
        highlight(recordDialog.attackerBtn.transform, -8f);
        highlight(recordDisplay.transform, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins502-3"), recordDialog.attackerBtn.transform.position + new Vector3(0, 1f, -1f));
        yield return StartCoroutine(waitForClick());

        unHighlight(recordDialog.attackerBtn.transform);
        unHighlight(recordDisplay.transform);
        highlight(recordDialog.defenderBtn.transform, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins502-4"), recordDialog.defenderBtn.transform.position + new Vector3(0, 1f, -1f));
        yield return StartCoroutine(waitForClick());

        unHighlight(recordDialog.defenderBtn.transform);
        highlight(recordDialog.raidBtn.transform, -8f);
        highlight(recordDialog.rankBtn.transform, -8f);
        highlight(recordDialog.arenaBtn.transform, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins502-5"), recordDialog.raidBtn.transform.position + new Vector3(1f, 0.8f, -1f));
        yield return StartCoroutine(waitForClick());

        unHighlight(recordDialog.raidBtn.transform, recordDialog.rankBtn.transform, recordDialog.arenaBtn.transform);
        // The row's three action buttons stay highlighted across two instruction texts (ins502-6
        // and ins502-7), both placed at the same offset from the replay button.
        highlight(recordDisplay.replayBtn.transform, -8f);
        highlight(recordDisplay.revengeBtn.transform, -8f);
        highlight(recordDisplay.tryAgainBtn.transform, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins502-6"), recordDisplay.replayBtn.transform.position + new Vector3(-2f, 0.5f, -1f));
        yield return StartCoroutine(waitForClick());

        setInstructionText(dbManager.localeString("tutorial", "ins502-7"), recordDisplay.replayBtn.transform.position + new Vector3(-2f, 0.5f, -1f));
        yield return StartCoroutine(waitForClick());

        unHighlight(recordDisplay.replayBtn.transform, recordDisplay.revengeBtn.transform, recordDisplay.tryAgainBtn.transform);
        cameraCtrl.showFilter(-5f);
        disableBlocker();
        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        // The normal end mirrors the early exit: filter -5, blocker off, panels hidden, task 502
        // closed.
        StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, 502));
    }

    /// <summary>
    /// rank的教程
    /// </summary>
    public IEnumerator rankTutor()
    {
        // rankTutor reuses raidTutor's combat-button step, including its ins501-1 text key, before
        // moving on to the rank mode.
        harvestAllGhostfire();
        cameraCtrl.showFilter(-6);
        setInstructionText(dbManager.localeString("tutorial", "ins503-0"), cameraCtrl.transform.position + new Vector3(0, 0, -7));
        yield return StartCoroutine(waitForClick());
        hideItems(instructionPanel, instructionPanelBig);

        SLGsliderPanel slgSliderPanel = windowManager.naviBars.slgSliderPanel;
        if (!slgSliderPanel.sliderPanel.isMenuOpen) yield return StartCoroutine(waitForSliderOpen());
        Transform combat = slgSliderPanel.combatNaviBar.combatBtn.transform;
        combat.GetComponent<UIScreenButton>().collider2D.enabled = false;

        highlight(combat.transform, -8f);
        clickPointer.position = combat.transform.position + new Vector3(0.2f, -0.44f, -1f);
        setInstructionText(dbManager.localeString("tutorial", "ins501-1"), clickPointer.position + new Vector3(1.6f, 0.17f, 0));
        yield return new WaitForSeconds(secondsForClick);
        combat.GetComponent<UIScreenButton>().collider2D.enabled = true;

        while (true)
        {
            if (cameraCtrl.getLastObject() == combat)
            {
                if (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")
                {
                    break;
                }
            }
            yield return null;
        }


        hideItems(clickPointer, instructionPanel);
        unHighlight(combat);

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        // As in raidTutor, the combat mode dialog must finish animating before the rank button
        // position is read.
        yield return StartCoroutine(isDialogAnimFinished(windowManager.pvpDialogs.combatModeSelectDialog));

        cameraCtrl.showFilter(-6f);
        Transform rankBtn = windowManager.pvpDialogs.combatModeSelectDialog.rankBtn.transform;
        highlight(rankBtn, -8f);
        rankBtn.GetComponent<UIScreenButton>().collider2D.enabled = false;
        // The chest is found by an absolute hierarchy path under the cloned dialog; the path must
        // resolve, since .transform is read with no null check. Both the chest and the rank button
        // stay unclickable until the tutorial's last lines.
        Transform chest = GameObject.Find("CombatModeSelectDialog(Clone)/RankBtn/RankRewardProgress/Chest").transform;
        chest.GetComponent<UIScreenButton>().collider2D.enabled = false;
        setInstructionText(dbManager.localeString("tutorial", "ins503-1"), rankBtn.position + new Vector3(0, -2f, -1f));
        yield return StartCoroutine(waitForClick());

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(rankBtn);

        // Count, rank value and soul icon are explained with text placed relative to rankBtn at x
        // offsets -1 and +1, matching the raid lesson's layout.
        Transform rankNumOfTimes = windowManager.pvpDialogs.combatModeSelectDialog.rankNumOfTimes.transform;
        highlight(rankNumOfTimes, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins503-2"), rankBtn.position + new Vector3(-1f, -2f, -1f));
        yield return StartCoroutine(waitForClick());

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(rankNumOfTimes);

        Transform rank = windowManager.pvpDialogs.combatModeSelectDialog.rank.transform;
        Transform rankIcon = windowManager.pvpDialogs.combatModeSelectDialog.soulSmall.transform;
        highlight(rank, -8f);
        highlight(rankIcon, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins503-3"), rankBtn.position + new Vector3(1f, -2f, -1f));
        yield return StartCoroutine(waitForClick());

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(rankIcon, rank);

        // The closing text is placed at the camera centre by setting the panel directly, as in
        // raidTutor.
        instructionText.setText(dbManager.localeString("tutorial", "ins503-4"));
        instructionPanel.position = cameraCtrl.transform.position + new Vector3(0f, -0f, -7f);
        yield return StartCoroutine(waitForClick());

        cameraCtrl.showFilter(-5f);
        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        // The colliders are turned back on only after the close task has been started.
        StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, 503));
        rankBtn.GetComponent<UIScreenButton>().collider2D.enabled = true;
        chest.GetComponent<UIScreenButton>().collider2D.enabled = true;
    }

    public IEnumerator rankingTutor()
    {
        // Same intro as the other tutorials, keyed ins504; the pointer text here uses z -1 rather
        // than 0.
        harvestAllGhostfire();
        cameraCtrl.showFilter(-6);
        setInstructionText(dbManager.localeString("tutorial", "ins504-0"), cameraCtrl.transform.position + new Vector3(0, 0, -7));
        yield return StartCoroutine(waitForClick());
        hideItems(instructionPanel, instructionPanelBig);

        SLGsliderPanel slgSliderPanel = windowManager.naviBars.slgSliderPanel;
        if (!slgSliderPanel.sliderPanel.isMenuOpen) yield return StartCoroutine(waitForSliderOpen());
        Transform ranking = slgSliderPanel.combatNaviBar.rankingBtn.transform;
        ranking.GetComponent<UIScreenButton>().collider2D.enabled = false;

        highlight(ranking.transform, -8f);
        clickPointer.position = ranking.transform.position + new Vector3(0.2f, -0.44f, -1f);
        setInstructionText(dbManager.localeString("tutorial", "ins504-1"), clickPointer.position + new Vector3(1.6f, 0.17f, -1f));
        yield return new WaitForSeconds(secondsForClick);
        ranking.GetComponent<UIScreenButton>().collider2D.enabled = true;

        while (true)
        {
            if (cameraCtrl.getLastObject() == ranking)
            {
                if (cameraCtrl.getLastEvent() == "OnTap" || cameraCtrl.getLastEvent() == "OnPressEnd")
                {
                    break;
                }
            }
            yield return null;
        }

        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        unHighlight(ranking.transform);

        // The ranking dialog comes from menuDialogs, not pvpDialogs, and its animation must finish
        // before page children are looked up.
        RankingDialog rankingDialog = windowManager.menuDialogs.rankingDialog;
        yield return StartCoroutine(isDialogAnimFinished(rankingDialog));

        // This tutorial dims to -7 instead of -6, still behind the -8 highlights.
        cameraCtrl.showFilter(-7f);

        // Each control is looked up by child name on the first page; a missing child makes Find
        // return null and the later highlight or GetComponent call gets no transform.
        Transform graph = rankingDialog.pages[0].transform.Find("GraphBG");
        Transform chartZoomOutBtn = rankingDialog.pages[0].transform.Find("ChartZoomOutBtn");
        // The zoom-out button is highlighted but not clickable during the chart step; it is turned
        // back on right after that step.
        chartZoomOutBtn.GetComponent<UIButton>().collider2D.enabled = false;
        Transform timeScale = rankingDialog.pages[0].transform.Find("TimeScale");
        Transform spPanel = rankingDialog.pages[0].transform.Find("SpPanel");
        Transform harvestBtn = rankingDialog.pages[0].transform.Find("HarvestSpBtn");
        Transform gotoMarketBtn = rankingDialog.pages[0].transform.Find("GotoMarketBtn");

        // The first page's category button is highlighted along with the chart parts, so the step
        // shows which tab the chart belongs to.
        highlight(rankingDialog.pageBtns[0].categoryBtn.transform, -8f);
        highlight(graph, -8f);
        highlight(chartZoomOutBtn, -8f);
        highlight(timeScale, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins504-2"), graph.position + new Vector3(-0.5f, 0.5f, -1f));
        yield return StartCoroutine(waitForClick());

        unHighlight(graph, chartZoomOutBtn, timeScale, rankingDialog.pageBtns[0].categoryBtn.transform);
        chartZoomOutBtn.GetComponent<UIButton>().collider2D.enabled = true;

        // The SP panel is explained on its own, with text 3 units to its left; the next step moves
        // the text half a unit lower for the buttons.
        highlight(spPanel, -8f);
        setInstructionText(dbManager.localeString("tutorial", "ins504-3"), spPanel.position + new Vector3(-3f, 0f, -1f));
        yield return StartCoroutine(waitForClick());

        unHighlight(spPanel);
        highlight(harvestBtn, -8f);
        highlight(gotoMarketBtn, -8f);
        // Harvest and market buttons are disabled for the final step, and on again after it.
        harvestBtn.GetComponent<UIButton>().collider2D.enabled = false;
        gotoMarketBtn.GetComponent<UIButton>().collider2D.enabled = false;

        setInstructionText(dbManager.localeString("tutorial", "ins504-4"), spPanel.position + new Vector3(-3f, -0.5f, -1f));
        yield return StartCoroutine(waitForClick());
        unHighlight(harvestBtn, gotoMarketBtn);
        harvestBtn.GetComponent<UIButton>().collider2D.enabled = true;
        gotoMarketBtn.GetComponent<UIButton>().collider2D.enabled = true;

        cameraCtrl.showFilter(-5f);
        hideItems(clickPointer, instructionPanel, instructionPanelBig);
        // The last step before closing task 504 puts the filter back to -5 and hides the pointer
        // and both panels.
        StartCoroutine(DBCcloseTeachingTaskExt.closeTeachingTask(dbManager, 504));
    }

}
