/*
 * Runs the raid, record and rank lessons (tasks 501 to 504) through Play. It checks which
 * instruction key the tutor shows, which tasks the server closes, and that colliders and the
 * blocker come back on. Two tests do not boot the lessons: one checks UIDisplayState's transition
 * map, the other TestTutor's executable flag.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static MissionTutorialTutor tutor(Play play) { return play.dbm.tutor; }

	static string instruction(Play play) { return tutor(play).instructionText.text; }

	const string bar = "WindowManager/NaviBars(Clone)/slgSliderPanel/combatNaviBar/";

	// Past the opening hint, then the bar button the lesson points at.
	static void tapThrough(Play play, string button)
	{
		play.tapOn();
		play.run(1f);
		play.tap(bar + button);
		play.run(0.5f);
	}

	[Fact]
	public void aNewPlayerSeesTheFirstRaidLessonAfterLogin()
	{
		using (var play = new Play(tutorial: true)) {
			// With the tutorial on, a fresh player's instruction is the key tutorial.ins501-0, and
			// the screen dump lists it too.
			Assert.Equal("tutorial.ins501-0", instruction(play));
			Assert.Contains("instructionText \"tutorial.ins501-0\"", play.screen);
		}
	}

	[Fact]
	public void withNoOpenTaskTheBlockerIsDown()
	{
		using (var play = new Play()) {
			Assert.NotNull(tutor(play));
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
			// With no lesson running, the instruction text is null, not empty.
			Assert.Null(tutor(play).instructionText.text);
		}
	}

	[Fact]
	public void theRaidLessonLeadsToTheCombatDialogAndClosesTask501()
	{
		using (var play = new Play(new[] { 501 })) {
			play.tapOn();
			play.run(1f);
			Assert.Equal("tutorial.ins501-1", instruction(play));
			play.tap(bar + "combatBtn");
			play.run(0.5f);
			// Task 501 is still held by the tutor's state machine while its dialog is open.
			Assert.True(play.dbm.tutor.missionFSM.getMissionByTaskID(501) != null);
			Assert.True(WindowManager.getRuntime().pvpDialogs.combatModeSelectDialog.gameObject.activeSelf);
			play.tapOn(4);
			play.run(1f);
			Assert.True(play.closed(501));
			// The raid button's collider must be on again once the lesson ends.
			Assert.True(WindowManager.getRuntime().pvpDialogs.combatModeSelectDialog.raidBtn.collider2D.enabled);
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	[Fact]
	public void theRecordLessonWithoutARaidLogEndsWithTheBlockerDown()
	{
		using (var play = new Play(new[] { 502 })) {
			// The server's logs are cleared before the lesson's first tap, so the record dialog
			// has no raid row to walk.
			play.server.state["logs"].Clear();
			tapThrough(play, "recordBtn");
			play.tapOn();
			play.tap("WindowManager/CombatRecordDialog(Clone)/raidBtn");
			play.run(1f);
			Assert.True(play.closed(502));
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
			// The camera's Filter child must not be left at a z below -5.
			Assert.False(CameraControl.getRuntime().transform.Find("Filter").position.z < -5f);
		}
	}

	[Fact]
	public void theRecordLessonWithARaidLogWalksTheRowAndClosesTask502()
	{
		using (var play = new Play(new[] { 502 })) {
			tapThrough(play, "recordBtn");
			play.tapOn();
			play.tap("WindowManager/CombatRecordDialog(Clone)/raidBtn");
			play.run(0.5f);
			// With a raid log present, the blocker stays up while the lesson walks the row.
			Assert.True(tutor(play).blocker.gameObject.activeSelf);
			play.tapOn(5);
			play.run(1f);
			Assert.True(play.closed(502));
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	[Fact]
	public void theRankLessonsTurnEveryColliderBackOnAndCloseTasks503And504()
	{
		using (var play = new Play(new[] { 503, 504 })) {
			tapThrough(play, "combatBtn");
			play.tapOn(4);
			play.run(1f);
			Assert.True(play.closed(503));
			Assert.True(GameObject.Find("CombatModeSelectDialog(Clone)/RankBtn/RankRewardProgress/Chest").GetComponent<UIScreenButton>().collider2D.enabled);

			// Closing the combat dialog lets the next open task, 504, begin.
			WindowManager.getRuntime().close(WindowManager.getRuntime().pvpDialogs.combatModeSelectDialog);
			play.run(0.5f);
			Assert.Equal("tutorial.ins504-0", instruction(play));
			tapThrough(play, "rankingBtn");
			play.tapOn(3);
			play.run(1f);
			Assert.True(play.closed(504));
			Transform page = WindowManager.getRuntime().menuDialogs.rankingDialog.pages[0].transform;
			Assert.True(page.Find("HarvestSpBtn").GetComponent<UIButton>().collider2D.enabled);
			Assert.True(page.Find("GotoMarketBtn").GetComponent<UIButton>().collider2D.enabled);
		}
	}

	[Fact]
	public void aClosedTaskIsFinishedAtTheNextLogin()
	{
		using (var play = new Play(new[] { 501, 502 })) {
			tapThrough(play, "combatBtn");
			play.tapOn(4);
			play.run(1f);
			WindowManager.getRuntime().close(WindowManager.getRuntime().pvpDialogs.combatModeSelectDialog);
			// The reboot logs in again: 501, closed before, now counts as finished and is gone
			// from the state machine, while 502 starts at its first instruction.
			DatabaseManager.reboot();
			play.run(2f);
			Assert.True(play.dbm.missionCenter.isMissionTutorialFinished(501));
			Assert.False(play.dbm.missionCenter.isMissionTutorialFinished(502));
			Assert.Null(play.dbm.tutor.missionFSM.getMissionByTaskID(501));
			Assert.Equal("tutorial.ins502-0", instruction(play));
		}
	}

	[Fact]
	public void aUIDisplayStateStoresOnlyRealTransitions()
	{
		var state = new UIDisplayState(3);
		state.addTransition(UITransition.NullTransition, 4);
		state.addTransition((UITransition)1, -1);
		// A NullTransition and a negative target state are both refused, so the map stays empty.
		Assert.Empty(state.map);
		state.addTransition((UITransition)1, 4);
		state.addTransition((UITransition)1, 5);
		// For a repeated transition the first target, 4, is kept.
		Assert.Equal(4, state.map[(UITransition)1]);
	}

	[Fact]
	public void aTestTutorRunsOnlyOnceItsCheckerTurnedTheFlagOn()
	{
		using (var play = new Play()) {
			var first = new TestTutor(tutor(play), 900);
			Assert.False(first.checkExecutable);
			TestTutor.checkIsExecutable();
			// The static checkIsExecutable turns the flag on for an existing tutor.
			Assert.True(first.checkExecutable);
			new TestTutor(tutor(play), 901);
			// Creating a second TestTutor turns the first one's flag off again.
			Assert.False(first.checkExecutable);
		}
	}
}
