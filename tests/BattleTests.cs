/*
 * Drives whole battles through Play (a friend battle, a practice, PvE stages) and checks the
 * scene, the requests the local server recorded, the server's battle records and the battle
 * manager's state. Each test builds its own Play and disposes it. The tests tap objects by their
 * scene path and run the game for a given number of seconds between steps. The helpers open a
 * battle the way the game does: a friend list or a stage request first, then the battle scene. The
 * rest build battle parts directly from Resources prefabs and test them one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>
	/// Tests tap exitButton under this path and then the yes or no button inside closeUIPlane.
	/// </summary>
	const string closeUI = "PVPManagers/PVPCloseButtonUI(Clone)";
	const string result = "PVPManagers/BattleResultDialog";

	/// <summary>
	/// Read again at each use, so after a retry or a new scene it gives whatever manager getRuntime
	/// returns at that moment.
	/// </summary>
	static PVPGameManager battle { get { return PVPGameManager.getRuntime(); } }

	/// <summary>
	/// Enumerable.Last throws when the list is empty, so a test that reads a body this way also
	/// fails if the request was never sent.
	/// </summary>
	static JsonData last(Play play, string api) { return play.server.requests(api).Last(); }

	/// <summary>
	/// First throws when no battle has the id, so a lookup of a battle the server never opened
	/// fails the test.
	/// </summary>
	static JsonData serverBattle(Play play, long id) { return play.server.state["battles"].Cast<JsonData>().First(b => (long)b["id"] == id); }

	// 친구 목록이 준 친구와 (연습) 전투를 배정받고 전투 씬으로
	static void openFriendBattle(Play play, bool practice = false)
	{
		// Gives the player one friend with showId 52001, the id the next line asks to battle.
		play.dbm.socialHub.setMyFriendList(JsonMapper.ToObject("{\"friendList\":[{\"memberId\":901,\"showId\":52001,\"name\":\"Grok\",\"fbFriend\":false,\"img\":\"\"}]}"));
		// A practice reads the friendly list; otherwise a battle is assigned, and its callback
		// ignores the result.
		play.start(practice ? play.dbm.readFriendlyPvpList(52001) : play.dbm.assignPvpList(52001, ok => { }));
		play.run(0.5f);
		// The request gets half a second before the PVPTest scene is loaded, and the scene then
		// gets a tenth of a second to build.
		LoadingScreen.loadNextScene("PVPTest", string.Empty);
		play.run(0.1f);
	}

	static void openStage(Play play, int stage)
	{
		play.start(PVPGameManager.enterPvE(stage, 1, new List<int> { 3 }));
		play.run(0.5f);
	}

	static T spawn<T>(string prefab) where T : Component
	{
		// Placed at an offset of (-3, 0, -1) from the battle manager, so it needs a running
		// battle; the BounceWithGroundEffect added here is what the pickup tests expect to see
		// landed after a tenth of a second.
		T made = Object.Instantiate(Resources.Load<T>(prefab), battle.transform.position + new Vector3(-3, 0, -1), Quaternion.identity);
		made.gameObject.AddComponent<BounceWithGroundEffect>();
		return made;
	}

	/// <summary>
	/// Counts the recorded button actions of one type; bType is stored as an int, so the enum is
	/// cast to compare.
	/// </summary>
	static int presses(ButtonSaveInfo.ButtonSaveType type) { return battle.buttonActionList.Count(p => p.bType == (int)type); }

	[Fact]
	public void aFriendBattleOpensBesideTheVillage()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			string screen = play.screen;
			// Each part is wrapped in newlines, so it must match a whole line of the screen dump,
			// its leading spaces included, not part of a longer line.
			foreach (string part in new[] { "PVPManagers", "  AbilityLayer", "        AngryPointTarget", "        CharmPointTarget", "    closeUIPlane [inactive]", "      closeTittle \"Leave the battle?\"", "Managers" })
				Assert.Contains("\n" + part + "\n", screen);
			Assert.NotNull(GameObject.Find("CameraPivot/UIAnchors/BottomLeft/SoldierUIContent/AngryPointTarget"));
			Assert.Equal(1, PVPEnvironment.getFirstHouseType());
		}
	}

	[Fact]
	public void quittingAsksFirstThenTellsTheServerAndLeavesTheVillage()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			play.tap(closeUI + "/exitButton");
			// GameObject.Find returns only active objects. So the plane is found after the exit
			// tap, and after the no tap it is either hidden or gone.
			Assert.True(GameObject.Find(closeUI + "/closeUIPlane").activeSelf);
			play.tap(closeUI + "/closeUIPlane/noButton");
			Assert.Null(GameObject.Find(closeUI + "/closeUIPlane"));
			play.tap(closeUI + "/exitButton");
			play.tap(closeUI + "/closeUIPlane/yesButton");
			play.run(0.5f);
			// Quitting a friend battle is expected to leave result 0 on the server's record of
			// that battle.
			Assert.Equal(0, (int)serverBattle(play, play.dbm.pvpSetInfoObject.id)["result"]);
			Assert.Null(GameObject.Find("PVPManagers"));
			Assert.Null(GameObject.Find("CameraPivot"));
			Assert.NotNull(GameObject.Find("Managers"));

			openStage(play, 2);
			play.tap(closeUI + "/exitButton");
			play.tap(closeUI + "/closeUIPlane/yesButton");
			play.run(0.5f);
			// A stage quit must send quitPve exactly once.
			Assert.Single(play.server.requests("PveAction/quitPve"));
			Assert.Null(GameObject.Find("PVPManagers"));
		}
	}

	[Fact]
	public void aFriendBattlesEndReportsItClearsThePickupsAndGoesBack()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			PVPAngryPointButton pickup = spawn<PVPAngryPointButton>("PVP/AngryPoint");
			play.run(0.1f);
			battle.gameOver(1);
			play.run(0.5f);
			// The end request carries the battle's id and result 1, and the server record must
			// then be closed.
			JsonData end = last(play, "PvpAction/endFriendPvp")["pvpSet"];
			Assert.Equal(play.dbm.pvpSetInfoObject.id, (long)end["id"]);
			Assert.Equal(1, (int)end["result"]);
			Assert.False((bool)serverBattle(play, play.dbm.pvpSetInfoObject.id)["open"]);
			// Unity overloads == on objects, so a destroyed pickup compares equal to null; this
			// checks that the game over removed it.
			Assert.True(pickup == null);
			// A friend battle's result dialog has no active RetryButton.
			Assert.Null(GameObject.Find(result + "/RetryButton"));

			play.tap(result + "/BackButton");
			play.run(0.1f);
			Assert.Null(GameObject.Find("PVPManagers"));
			Assert.Null(GameObject.Find("CameraPivot"));
			Assert.NotNull(GameObject.Find("Managers"));
		}
	}

	[Fact]
	public void aStageScoresItsStarsAndRetryStartsItAgain()
	{
		using (var play = new Play()) {
			openStage(play, 2);
			Assert.Equal(2, (int)last(play, "PveAction/startPve")["pveSet"]["pveStageId"]);
			Assert.NotNull(GameObject.Find("PVPManagers"));
			Assert.Equal(PvPuiManager.PvpModeSet.pve, play.dbm.pvpSetInfoObject.pvpMode);
			long first = play.dbm.pvpSetInfoObject.id;
			battle.gameOver(1);
			play.run(0.5f);
			// A won stage reports 4 stars in endPve.
			Assert.Equal(4, (int)last(play, "PveAction/endPve")["pveSet"]["star"]);

			play.tap(result + "/RetryButton");
			play.run(0.5f);
			// A retry sends a second startPve for the same stage 2 and gets a new battle id, which
			// the server holds open, and the result dialog must be gone.
			Assert.Equal(2, play.server.requests("PveAction/startPve").Count);
			Assert.Equal(2, (int)last(play, "PveAction/startPve")["pveSet"]["pveStageId"]);
			Assert.NotEqual(first, play.dbm.pvpSetInfoObject.id);
			Assert.True((bool)serverBattle(play, play.dbm.pvpSetInfoObject.id)["open"]);
			Assert.Null(GameObject.Find(result));

			battle.gameOver(0);
			play.run(0.5f);
			// A loss reports 0 stars, under the id of the new battle, not the first.
			Assert.Equal(0, (int)last(play, "PveAction/endPve")["pveSet"]["star"]);
			Assert.Equal(play.dbm.pvpSetInfoObject.id, (long)last(play, "PveAction/endPve")["pveSet"]["id"]);
		}
	}

	[Fact]
	public void aLandedPickupCountsAndATapTakesItOnce()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			PVPGameManager manager = battle;
			PVPAngryPointButton ap = spawn<PVPAngryPointButton>("PVP/AngryPoint");
			ap.name = "AngryPoint";
			play.run(0.1f);
			// 줍기의 자리표시 gameManager는 전투를 대신하지 않음
			Assert.Same(manager, PVPGameManager.getRuntime());
			Assert.Equal(1, PVPEnvironment.getAPOnGroundAmount());
			// Two taps on the one pickup give 2 AP in total, and the ground count goes from 1 to
			// 0.
			play.tap("AngryPoint");
			play.tap("AngryPoint");
			Assert.Equal(2, manager.dinoAP);
			Assert.Equal(0, PVPEnvironment.getAPOnGroundAmount());
			play.run(1f);
			// A second later the tapped pickup is gone from the scene.
			Assert.Null(GameObject.Find("AngryPoint"));

			PVPCharmButton cp = spawn<PVPCharmButton>("PVP/CharmPoint");
			cp.name = "CharmPoint";
			play.run(0.1f);
			play.tap("CharmPoint");
			play.tap("CharmPoint");
			Assert.Equal(2, manager.dinoCP);
			play.run(1f);
			// Same steps for a charm point: two taps give 2 CP and the object is gone a second
			// later.
			Assert.Null(GameObject.Find("CharmPoint"));
		}
	}

	[Fact]
	public void anUntouchedCharmBlinksAwayAfterItsTime()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			PVPCharmButton cp = spawn<PVPCharmButton>("PVP/CharmPoint");
			// An untouched charm must outlast 3 seconds and be destroyed before 6, with no CP
			// given for it.
			play.run(3f);
			Assert.True(cp != null);
			play.run(3f);
			Assert.True(cp == null);
			Assert.Equal(0, battle.dinoCP);
		}
	}

	[Fact]
	public void aRuleFiresWhenItsConditionHoldsAndAtMostOnceACooldown()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			// The rule fires a skill when the AP ratio is at least 0.5, with a one second
			// cooldown.
			var trigger = new PVPAITrigger { condition = new PVPAICondition(0.5f, PVPAICondition.Comparison.GreaterEqual, PVPAICondition.ConditionType.APRatio), cdTime = 1f };
			battle.aiManager.rules.Add(new PVPAIController(PVPAIController.ActionType.Skill, trigger, battle.aiManager));
			play.run(2f);
			// With no AP added, two seconds pass and the condition never holds, so no skill press
			// is recorded.
			Assert.Equal(0, presses(ButtonSaveInfo.ButtonSaveType.Skill));

			int from = battle.frame;
			battle.addDinoAP(6);
			play.run(3f);
			int[] frames = battle.buttonActionList.Select(p => p.bPT).ToArray();
			// After 6 AP, three seconds with a one second cooldown allow 2 or 3 presses. The first
			// must come within gameFrame + 1 frames of the frame when the AP was added. Each later
			// press must come gameFrame to gameFrame + 1 frames after the one before, one frame of
			// slack either way.
			Assert.InRange(frames.Length, 2, 3);
			Assert.InRange(frames[0] - from, 1, PVPGameManager.gameFrame + 1);
			for (int i = 1; i < frames.Length; i++)
				Assert.InRange(frames[i] - frames[i - 1], PVPGameManager.gameFrame, PVPGameManager.gameFrame + 1);
		}
	}

	[Fact]
	public void conditionsCombineAndReverseAndSeeARetreat()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			var ap = new PVPAICondition(0.5f, PVPAICondition.Comparison.GreaterEqual, PVPAICondition.ConditionType.APRatio);
			var house = new PVPAICondition(1, PVPAICondition.Comparison.Equal, PVPAICondition.ConditionType.FirstHouseType);
			var both = new PVPAICondition(PVPAICondition.Logic.And, house, ap);
			var either = new PVPAICondition(PVPAICondition.Logic.Or, ap, house);
			// At the start the house check holds (the first house type is 1, as the first test
			// shows) but the AP check does not, so And is false and Or is true.
			Assert.False(both.checkComplete());
			Assert.True(either.checkComplete());
			both.reverseCondition = true;
			// Reversing the And turns false into true. After 5 AP both parts hold, so the reversed
			// And turns false.
			Assert.True(both.checkComplete());
			battle.addDinoAP(5);
			Assert.False(both.checkComplete());

			var retreat = new PVPAICondition(1, PVPAICondition.Comparison.Equal, PVPAICondition.ConditionType.SoldierInRetreat);
			// The retreat condition holds only once a Soldier_Retreat has been used.
			Assert.False(retreat.checkComplete());
			battle.skillItemUseInt(ButtonSaveInfo.ButtonSaveType.Soldier_Retreat, 0);
			Assert.True(retreat.checkComplete());
		}
	}

	[Fact]
	public void theAICollectsTheLandedAngerPoints()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			spawn<PVPAngryPointButton>("PVP/AngryPoint");
			play.run(0.1f);
			// A collect rule with no triggers is added after the pickup lands. A tenth of a second
			// later dinoAP must be 2, and no button action may be recorded for the collecting.
			battle.aiManager.rules.Add(new PVPAIController(PVPAIController.ActionType.CollectAngerPoint, new List<PVPAITrigger>(), battle.aiManager));
			play.run(0.1f);
			Assert.Equal(2, battle.dinoAP);
			Assert.Empty(battle.buttonActionList);
		}
	}

	[Fact]
	public void aReplayPressesEachButtonAtItsFrameWithTheSameRandom()
	{
		using (var play = new Play()) {
			// The replay's seed is 42, and its buttons are added out of order: Soldier_02 at frame
			// 10 with value 1, then Skill at frame 3 with value 0.
			play.dbm.replayInfo = new ReplayInfoObject { randomSeed = 42 };
			play.dbm.replayInfo.buttonActionList.Add(new ButtonSaveInfo(ButtonSaveInfo.ButtonSaveType.Soldier_02, 10, 1));
			play.dbm.replayInfo.buttonActionList.Add(new ButtonSaveInfo(ButtonSaveInfo.ButtonSaveType.Skill, 3, 0));
			openFriendBattle(play);
			// The first value drawn after the battle opens must equal the first value after
			// InitState(42). So the battle seeds Random with the replay's seed and draws nothing
			// before the test does.
			float drawn = Random.value;
			Random.InitState(42);
			Assert.Equal(Random.value, drawn);

			play.run(1f);
			// After a second both presses are recorded in frame order, 3 then 10, and the
			// Soldier_02 one at index 1 keeps its value 1.
			Assert.Equal(new[] { 3, 10 }, battle.buttonActionList.Select(p => p.bPT));
			Assert.Equal(new[] { (int)ButtonSaveInfo.ButtonSaveType.Skill, (int)ButtonSaveInfo.ButtonSaveType.Soldier_02 }, battle.buttonActionList.Select(p => p.bType));
			Assert.Equal(1, battle.buttonActionList[1].bV);
		}
	}

	[Fact]
	public void starsCountThePassTheTimerAndTheSoldiers()
	{
		// Each call scores a fresh scorer, so the cases do not share state.
		using (var play = new Play(false)) {
			int stars(int startType, float pass, float timer, float soldiers)
			{
				PVEScorerController scorer = new GameObject("Scorer").AddComponent<PVEScorerController>();
				scorer.init(3, 60, startType);
				scorer.updateChallenge(PVEScorerController.ChallengeType.PassLevelChallenge, pass);
				scorer.updateChallenge(PVEScorerController.ChallengeType.TimerChallenge, timer);
				scorer.updateChallenge(PVEScorerController.ChallengeType.SoldierChallenge, soldiers);
				return scorer.checkStarNumber();
			}
			// With start type 0, the cases read: pass 1, timer 59 and 3 soldiers give 4 stars. A
			// timer of 60 instead gives 3, 4 soldiers instead give 2, and pass 0 gives 0.
			Assert.Equal(4, stars(0, 1, 59, 3));
			Assert.Equal(3, stars(0, 1, 60, 3));
			Assert.Equal(2, stars(0, 1, 59, 4));
			Assert.Equal(0, stars(0, 0, 59, 3));
			// Start type 1 gives 4 stars without a pass, while start type 2 needs the pass (4 with
			// it, 0 without) and tolerates timer 60.
			Assert.Equal(4, stars(1, 0, 59, 3));
			Assert.Equal(4, stars(2, 1, 60, 3));
			Assert.Equal(0, stars(2, 0, 59, 3));
			// With pass 0, timer 60 and 9 soldiers, start type 3 gives 3 stars and start type 4
			// gives 4.
			Assert.Equal(3, stars(3, 0, 60, 9));
			Assert.Equal(4, stars(4, 0, 60, 9));
		}
	}

	[Fact]
	public void aHealthBarEasesShowsHidesAndColours()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			HealthBar bar = Object.Instantiate(Resources.Load<HealthBar>("PVP/HealthBar"));
			bar.autoColoring = true;
			bar.initialize(1);
			// Right after initialize(1) the bar's renderer is off.
			Assert.False(bar.GetComponent<SpriteRenderer>().enabled);
			bar.setHP(0.5f);
			play.run(0.1f);
			Transform health = bar.transform.Find("Health");
			// A tenth of a second after setHP(0.5) the health scale has eased from 1 to 0.8 and
			// the bar shows. Half a second later the scale is at 0.5, the colour's r and g match
			// thresholdColor1, and the bar is hiding.
			Assert.Equal(0.8f, health.localScale.x, 3);
			Assert.True(bar.GetComponent<SpriteRenderer>().enabled);
			play.run(0.5f);
			Assert.Equal(0.5f, health.localScale.x, 3);
			Assert.Equal(bar.thresholdColor1.r, health.GetComponent<SpriteRenderer>().color.r);
			Assert.Equal(bar.thresholdColor1.g, health.GetComponent<SpriteRenderer>().color.g);
			Assert.True(bar.isHiding);
		}
	}

	[Fact]
	public void aSoldierWalksToATargetOnEitherSideStepByStep()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			MoveController_Soldier soldier = new GameObject("Soldier").AddComponent<MoveController_Soldier>();
			soldier.setMoveSpeed(3);
			soldier.moveTargetPostion = new Vector3(-1, 0);
			soldier.move();
			// At speed 3 each move call steps 0.1 toward the target, so one call from 0 gives -0.1
			// and ten reach -1.
			Assert.Equal(-0.1f, soldier.transform.position.x, 4);
			for (int i = 0; i < 9; i++)
				soldier.move();
			Assert.Equal(-1f, soldier.transform.position.x, 4);
			soldier.moveTargetPostion = new Vector3(1, 0);
			// The new target is 2 away on the other side, so 20 steps of 0.1 reach x = 1.
			for (int i = 0; i < 20; i++)
				soldier.move();
			Assert.Equal(1f, soldier.transform.position.x, 4);
		}
	}

	[Fact]
	public void aParticleRegistersPausesAndDiesOnTime()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			ParticleController particle = Object.Instantiate(Resources.Load<ParticleController>("PVP/Particle"));
			particle.UnlimiteTime = false;
			particle.destoryTime = 0.5f;
			// The particle is registered with the manager as soon as it is instantiated.
			Assert.Contains(particle, battle.pvpParticleManager.particles);
			play.run(0.1f);
			Assert.True(particle.GetComponent<ParticleSystem>().isPlaying);
			particle.particlePlay = false;
			// Paused for a whole second, longer than its 0.5 second life, it stops playing but is
			// not destroyed, so paused time is not counted.
			play.run(1f);
			Assert.False(particle.GetComponent<ParticleSystem>().isPlaying);
			Assert.True(particle != null);
			particle.particlePlay = true;
			play.run(0.5f);
			// Resumed for half a second, it is destroyed and its manager's list is empty.
			Assert.True(particle == null);
			Assert.Empty(battle.pvpParticleManager.particles);
		}
	}

	[Fact]
	public void anItemSlotSwapsItsSpritesAndAnItemMakesItsEffect()
	{
		using (var play = new Play()) {
			openFriendBattle(play);
			PVPBattleIteamButton slot = Object.Instantiate(Resources.Load<PVPBattleIteamButton>("PVP/ItemSlot"));
			Sprite normal = new Sprite(), empty = new Sprite(), locked = new Sprite();
			slot.setSprite(normal, empty, locked);
			// setSprite's first sprite must become the button's pressed sprite; lock shows the
			// locked sprite, and empty sets the empty one as disabled.
			Assert.Same(normal, slot.GetComponent<UIButton>().pressed);
			slot.setButtonLock();
			Assert.Same(locked, slot.GetComponent<SpriteRenderer>().sprite);
			slot.setButtonEmpty();
			Assert.Same(empty, slot.GetComponent<UIButton>().disabled);
			slot.setButtonUseful(false);
			// setButtonUseful(false) shows the empty sprite and clears buttonUse.
			Assert.Same(empty, slot.GetComponent<SpriteRenderer>().sprite);
			Assert.False(slot.buttonUse);

			BattleItemEffectStartMaker maker = Object.Instantiate(Resources.Load<BattleItemEffectStartMaker>("PVP/ItemEffectMaker"));
			// With test set, a tenth of a second must produce a clickGlow and a battleItemEffect
			// under the maker, and the effect must get the maker's hitTarget.
			maker.test = true;
			play.run(0.1f);
			Assert.NotNull(maker.transform.Find("clickGlow(Clone)"));
			Assert.Same(maker.hitTarget, maker.transform.Find("battleItemEffect(Clone)").GetComponent<BattleItemCreatEffect>().hitTarget);
		}
	}

	[Fact]
	public void aPracticeBattleTellsTheServerNothing()
	{
		using (var play = new Play()) {
			openFriendBattle(play, true);
			battle.gameOver(1);
			play.tap(result + "/BackButton");
			play.run(0.5f);
			// A practice battle sends no endFriendPvp, yet Back still leaves the battle.
			Assert.Empty(play.server.requests("PvpAction/endFriendPvp"));
			Assert.Null(GameObject.Find("PVPManagers"));
		}
	}

	[Fact]
	public void backWithNoResultDialogInADummyPracticeGoesBack()
	{
		using (var play = new Play()) {
			openFriendBattle(play, true);
			play.dbm.pvpSetInfoObject.pvpMode = PvPuiManager.PvpModeSet.dummyPVP;
			battle.gameOver(1);
			// Only the dialog component is destroyed; the object and its BackButton stay, and Back
			// must still lead to the village in dummy mode.
			Object.Destroy(GameObject.Find(result).GetComponent<BattleResultDialog>());
			play.run(0.1f);
			play.tap(result + "/BackButton");
			play.run(0.1f);
			Assert.Null(GameObject.Find("PVPManagers"));
			Assert.NotNull(GameObject.Find("Managers"));
		}
	}

	[Fact]
	public void aRefusedStageOpensNoBattle()
	{
		using (var play = new Play()) {
			openStage(play, 9);
			// Exactly one startPve is sent for stage 9, and no battle scene appears.
			Assert.Single(play.server.requests("PveAction/startPve"));
			Assert.Null(GameObject.Find("PVPManagers"));
		}
	}
}
