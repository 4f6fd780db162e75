/*
 * Plays the village lessons (tasks 528 to 537) through Play, mostly by tapping the tutor's panel
 * until a condition holds. Seed edits made before boot set up each case: an empty camp, a staffed
 * apiary, no apiary, short honey or a soldier already placed. Checks read the server's record of
 * the player, the client's tribe, and the tutor's blocker and talk bubble. Several waits treat an
 * object's z reaching -8 as the lesson step that reaches that object.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class TutorialVillageTests
{
	static MissionTutorialTutor tutor(Play play) { return play.dbm.tutor; }

	static HouseManager houses(Play play) { return tutor(play).tribalManager.houseManager; }

	/// <summary>
	/// Finds a villager by id in the server's record of the player, or returns null.
	/// </summary>
	static JsonData villager(Play play, int id)
	{
		foreach (JsonData people in play.player["tribal"]["people"])
			if ((int)people["id"] == id)
				return people;
		return null;
	}

	// Taps anywhere (a hint or a cutscene line moves on) until done.
	static void tapUntil(Play play, Func<bool> done, int most = 30)
	{
		// Stops when done holds or after most taps. Each tap is followed by 0.3 s of play so the
		// lesson can react.
		for (int i = 0; i < most && !done(); i++) {
			Host.tap(tutor(play).instructionPanel.gameObject);
			play.run(0.3f);
		}
		// Checked again after the loop, so a lesson that never reaches the step fails with this
		// message.
		Assert.True(done(), "the lesson stopped before its step");
	}

	// The entries of a list that keep passes.
	static JsonData kept(JsonData list, Func<JsonData, bool> keep)
	{
		var kept = new JsonData();
		// Setting the type makes the result an array even when no entry is kept.
		kept.SetJsonType(JsonType.Array);
		foreach (JsonData entry in list)
			if (keep(entry))
				kept.Add(entry);
		return kept;
	}

	// The seed's apiary (house 13) with villager 1 in it; villager 2 idle in the camp.
	static void apiaryStaffed(JsonData tribal)
	{
		foreach (JsonData house in tribal["houses"])
			if ((int)house["type"] == 13)
				house["peopleInHouse"] = JsonMapper.ToObject("[1]");
		// Dropping villager 2's produce work leaves that villager idle.
		tribal["produceResource"] = kept(tribal["produceResource"], p => (int)p["peopleId"] != 2);
	}

	// 535 from an empty camp: the newcomer sent home, a lumberjack or miner called and dragged in.
	static Play campLesson(int[] open)
	{
		// Emptying the fifth seed house and all produce work before boot sets up the empty camp.
		var play = new Play(open, tribal => { tribal["houses"][4]["peopleInHouse"].Clear(); tribal["produceResource"].Clear(); });
		SLGpeopleManager newcomers = play.dbm.tribalManager.GetComponent<SLGpeopleManager>();
		// 기본 새 사람(직업 없음)은 돌려보내고 나무꾼이나 광부를 부름
		play.run(SLGpeopleManager.defaultMoveInDelay);
		// Up to 60 taps, until the waiting newcomer has a profession other than valueHolder.
		tapUntil(play, () => newcomers.newPeople != null && newcomers.newPeople.data.profession != People.Profession.valueHolder, 60);
		Villager newcomer = newcomers.newPeople;
		Assert.Contains(newcomer.data.profession, new[] { People.Profession.lumberjack, People.Profession.miner });
		// The drag is made only after the blocker's drag-start handler list is empty.
		tapUntil(play, () => tutor(play).blocker.GetComponent<UIEventListener>().OnDragStartDelegateList.Count == 0);

		play.drag(newcomer.transform.position, houses(play).gatheringCamp.transform.position);
		play.run(2f);
		// The newcomer must be among the camp's occupants, and the server must hold 535 closed.
		Assert.Contains(newcomer.data.id, houses(play).gatheringCamp.peopleInHouse);
		Assert.True(play.closed(535));
		return play;
	}

	[Fact]
	public void aNewcomerDraggedIntoTheCampClosesTask535AndMakes536Continuous()
	{
		using (var play = campLesson(new[] { 535, 536 }))
			Assert.True(((GatheringCampTutor)tutor(play).missionFSM.getMissionByTaskID(536)).isTutorContinuous);
	}

	[Fact]
	public void afterTask535TheCampTakesATapAgain()
	{
		using (var play = campLesson(new[] { 535 })) {
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
			// With the blocker down, tapping the camp must open its produce dialog again.
			Host.tap(houses(play).gatheringCamp.gameObject);
			play.run(0.5f);
			Assert.True(WindowManager.getRuntime().houseDialogs.produceHouseDialog.gameObject.activeSelf);
		}
	}

	// 529 from the start: a newcomer waits, a window opens and closes, and the lesson calls a
	// beekeeper, who is dragged into the apiary.
	[Fact]
	public void afterTask529NewcomersArriveAsBeforeTheLesson()
	{
		using (var play = new Play(new[] { 529 })) {
			SLGpeopleManager newcomers = play.dbm.tribalManager.GetComponent<SLGpeopleManager>();
			play.run(SLGpeopleManager.defaultMoveInDelay);
			// The arena edit dialog is opened and cancelled while a newcomer waits, and the
			// beekeeper must still come afterwards.
			play.tap("Arena");
			play.run(0.5f);
			play.tap("WindowManager/ArenaEditDialog(Clone)/ButtonCancel");
			play.run(0.5f);
			tapUntil(play, () => newcomers.newPeople != null && newcomers.newPeople.data.profession == People.Profession.beekeeper, 60);
			Villager beekeeper = newcomers.newPeople;
			tapUntil(play, () => tutor(play).blocker.GetComponent<UIEventListener>().OnDragStartDelegateList.Count == 0);
			play.drag(beekeeper.transform.position, houses(play).apiary.transform.position);
			tapUntil(play, () => play.closed(529));
			play.run(SLGpeopleManager.defaultMoveInDelay + 1f);
			// One more move-in delay after 529 closes, the next newcomer has no profession
			// (valueHolder).
			Assert.Equal(People.Profession.valueHolder, newcomers.newPeople.data.profession);
		}
	}

	// With no apiary (house 13) the heal lessons wait, and the lessons after them still run.
	[Fact]
	public void withoutAnApiaryTheLessonsAfterTheHealOnesStillRun()
	{
		using (var play = new Play(new[] { 529, 537 }, tribal => {
			// Every house of type 13 is dropped and all produce work is cleared.
			tribal["houses"] = kept(tribal["houses"], house => (int)house["type"] != 13);
			tribal["produceResource"].Clear();
		})) {
			Tower tower = houses(play).towers[0];
			tapUntil(play, () => tower.transform.position.z == -8f);
			// The tower step is reached while 529 is still open.
			Assert.False(play.closed(529));
		}
	}

	static bool talking(Play play, string key)
	{
		// True only while the bubble is shown with the line for that key.
		return tutor(play).talkBubble.gameObject.activeSelf && tutor(play).talkBubble.line.text == "tutorial." + key;
	}

	[Fact]
	public void theFeedLessonClosesTask528WhilePointingAtTheFeedButton()
	{
		using (var play = new Play(new[] { 528 })) {
			Assert.Equal("tutorial.ins506-1", tutor(play).instructionText.text);
			Host.tapAt(tutor(play).tribalManager.zooManager.zoos[0].transform.position + Vector3.right * 2f);
			play.run(0.5f);
			// The tap beside the first pen moves the instruction from ins506-1 to ins528-0, and
			// the server already holds 528 closed.
			Assert.Equal("tutorial.ins528-0", tutor(play).instructionText.text);
			Assert.True(play.closed(528));
			DinoFeedPanel feed = WindowManager.getRuntime().houseDialogs.zooEditDlg.feedPanel;
			Host.tap(feed.feedBtn.gameObject);
			play.run(0.2f);
			Assert.True(talking(play, "ins528-1"));
			tapUntil(play, () => talking(play, "ins528-2"));
			// The talk lines run to ins528-2, and taps go on until the blocker is down.
			tapUntil(play, () => !tutor(play).blocker.gameObject.activeSelf);
		}
	}

	[Fact]
	public void withTheApiaryStaffedTask529OnlyCloses()
	{
		using (var play = new Play(new[] { 529 }, apiaryStaffed)) {
			play.run(0.5f);
			// With the apiary already staffed, 529 closes with no talk and no blocker.
			Assert.True(play.closed(529));
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
			Assert.False(tutor(play).talkBubble.gameObject.activeSelf);
		}
	}

	[Fact]
	public void task530GrantsTheRewardsOf531AndClosesBoth()
	{
		using (var play = new Play(new[] { 530, 531 }, tribal => {
			apiaryStaffed(tribal);
			var work = new JsonData();
			// Villager 1 gets produce work 131 from start time 0, and the test expects 50 honey
			// from it.
			work["produceId"] = 131;
			work["peopleId"] = 1;
			work["startTime"] = 0;
			tribal["produceResource"].Add(work);
		})) {
			Apiary apiary = houses(play).apiary;
			tapUntil(play, () => apiary.transform.position.z == -8f);
			Host.tap(apiary.gameObject);
			play.run(1f);
			Transform exit = WindowManager.getRuntime().houseDialogs.produceHouseDialog.transform.Find("ButtonCancel");
			// Taps go on until the lesson reaches the dialog's exit button.
			tapUntil(play, () => exit.position.z == -8f);
			Assert.True(play.closed(530));
			Assert.True(play.closed(531));
			Assert.Equal(50, play.dbm.tribeInfo.honey);
			// Client and server both hold 50 honey once both tasks close.
			Assert.Equal(50, (int)play.player["tribal"]["honey"]);
			Host.tap(exit.gameObject);
			play.run(0.5f);
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	// Opens 532 from the camp, where villager 2 is hurt and idle, up to the stamina button.
	static Transform toTheStaminaButton(Play play)
	{
		GatheringCamp camp = houses(play).gatheringCamp;
		tapUntil(play, () => camp.transform.position.z == -8f);
		Host.tap(camp.gameObject);
		play.run(1f);
		tapUntil(play, () => talking(play, "ins532-0"));
		Host.tap(tutor(play).instructionPanel.gameObject);
		play.run(0.5f);
		Transform cards = WindowManager.getRuntime().houseDialogs.produceHouseDialog.editPage.scrollAdder.transform;
		// The stamina button is found by its path on the second labour card in the edit page's
		// card list.
		return cards.Find("Labor2/PeopleInfoDisplay(Clone)/SimpleVersion/Normal/AddStaminaBtn");
	}

	[Fact]
	public void theStaminaButtonFillsTheVillagerAndClosesTask532()
	{
		using (var play = new Play(new[] { 532 }, apiaryStaffed)) {
			Transform button = toTheStaminaButton(play);
			Assert.False(play.closed(532));
			Host.tap(button.gameObject);
			play.run(0.5f);
			// After the tap, the server holds 10 honey and villager 2 is at 100 stamina on both
			// sides.
			Assert.Equal(100, (int)villager(play, 2)["stamina"]);
			Assert.Equal(10, (int)play.player["tribal"]["honey"]);
			Assert.Equal(100, play.dbm.tribeInfo.people.Find(x => x.id == 2).stamina);
			Assert.True(play.closed(532));
			tapUntil(play, () => !tutor(play).blocker.gameObject.activeSelf);
		}
	}

	[Fact]
	public void shortOfHoneyTheStaminaButtonShowsItsDialogAndSendsNothing()
	{
		// Only 5 honey, too little for the button.
		using (var play = new Play(new[] { 532 }, tribal => { apiaryStaffed(tribal); tribal["honey"] = 5; })) {
			Transform button = toTheStaminaButton(play);
			Host.tap(button.gameObject);
			play.run(0.5f);
			// A dialog opens, while stamina (60), honey (5) and task 532 stay as they were on both
			// sides.
			Assert.NotNull(GameObject.Find("ConfirmDialog"));
			Assert.Equal(60, (int)villager(play, 2)["stamina"]);
			Assert.Equal(5, (int)play.player["tribal"]["honey"]);
			Assert.Equal(60, play.dbm.tribeInfo.people.Find(x => x.id == 2).stamina);
			Assert.False(play.closed(532));
		}
	}

	[Fact]
	public void theRepairLessonClosesTask537OnceTheTowerDialogOpens()
	{
		using (var play = new Play(new[] { 537 })) {
			Tower tower = houses(play).towers[0];
			tapUntil(play, () => tower.transform.position.z == -8f);
			Host.tap(tower.gameObject);
			play.run(0.5f);
			// Taps go on after the tower dialog opens until the server holds 537 closed, and the
			// blocker must be down then.
			tapUntil(play, () => play.closed(537));
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	[Fact]
	public void aSoldierInTheBarrackOnADinoClosesTasks533And534()
	{
		using (var play = new Play(new[] { 533, 534 }, tribal => {
			tribal["houses"][2]["peopleInHouse"] = new JsonData();
			tribal["houses"][2]["peopleInHouse"].Add(1);
			// Villager 1 is put into the third seed house and onto the first dino's second equip
			// slot before boot. With both already done, 533 and 534 close after half a second with
			// no input.
			tribal["dinos"][0]["equipPeopleIds"][1] = 1;
		})) {
			play.run(0.5f);
			Assert.True(play.closed(533));
			Assert.True(play.closed(534));
		}
	}
}
