/*
 * Tests for the village scene, run through a Play harness. Each test taps, drags or advances time,
 * then checks object counts in the scene listing, label text, positions, camera bounds and the
 * requests the fake server received. The helpers look objects up by path and count whole lines in
 * play.screen, so the assertions expect that listing to hold one object name per line. Most tests
 * put Play in a using block. playWith edits the server's new-member tribe, so that edit must
 * happen before boot.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using Xunit;

public class VillageTests
{
	/// <summary>
	/// GameObject.Find is used without a check, so a wrong path throws a NullReferenceException
	/// instead of failing an assertion.
	/// </summary>
	static float x(string path) { return GameObject.Find(path).transform.position.x; }

	/// <summary>
	/// Multiline mode with ^ and $ means a line must equal the name exactly. Escaping keeps the
	/// dots and parentheses in names like House_01(Clone) literal, so a line that merely contains
	/// the name does not count.
	/// </summary>
	static int count(Play play, string name) { return Regex.Matches(play.screen, "^" + Regex.Escape(name) + "$", RegexOptions.Multiline).Count; }

	static string text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// Peek returns the top window entry without removing it; tests compare it to an array of the
	/// window key and its argument.
	/// </summary>
	static object[] lastOpened() { return WindowManager.getRuntime().stack.Peek(); }

	// Boots with the new player's tribe changed first.
	static Play playWith(Action<JsonData> change)
	{
		var play = new Play(false);
		// The edit goes into the server state before boot, so boot reads the changed tribe.
		change(play.server.state["newMember"]["tribal"]);
		play.boot();
		return play;
	}

	[Fact]
	public void theBootBuildsOneVillageEvenAfterAReboot()
	{
		using (var play = new Play()) {
			// Each listed object must be present exactly once after the first boot.
			foreach (string part in new[] { "Managers", "Background_01(Clone)", "House_01(Clone)", "House_12(Clone)", "HouseOfChiefs(Clone)", "DinoLab(Clone)", "BuildZooSign(Clone)", "Arena", "Backdoor(Clone)", "Oog", "Ama" })
				Assert.Equal(1, count(play, part));
			Assert.Equal(2, count(play, "DinoZoo(Clone)"));
			Assert.Equal(2, count(play, "BigGhostFire(Clone)"));
			Assert.Equal(2, count(play, "FireAndDirt(Clone)"));
			Assert.Equal("400", text("BuildZooSign(Clone)/curWoodLbl"));
			// 여섯째 자리의 채집 캠프 -40.8, 집을 더 지을 자리 6.8, 입구 7.8; 셋째 우리 자리 35.4 + 11.8 + 8
			Rect bounds = CameraControl.getRuntime().mouseBoundary;
			Assert.Equal(-62.2f, bounds.xMin, 3);
			Assert.Equal(55.2f, bounds.xMax, 3);

			// The test runs two seconds after the reboot; a total of two login requests shows the
			// village logged in again. Managers and the pens still exist only once.
			DatabaseManager.reboot();
			play.run(2f);
			Assert.Equal(2, play.server.requests("MemberAction/login").Count);
			Assert.Equal(1, count(play, "Managers"));
			Assert.Equal(2, count(play, "DinoZoo(Clone)"));
			// The database manager must point at the live Managers object's TribalManager, not one
			// from before the reboot.
			Assert.Same(GameObject.Find("Managers").GetComponent<TribalManager>(), play.dbm.tribalManager);
		}
	}

	[Fact]
	public void buildingAPenSpendsTheWoodAndMovesTheSignArenaAndBackdoorRight()
	{
		using (var play = new Play()) {
			// Positions are read before building so the shift can be measured: one new pen moves
			// the sign, arena and backdoor right by 11.8 each.
			float sign = x("BuildZooSign(Clone)"), arena = x("Arena"), backdoor = x("Backdoor(Clone)");
			play.tap("BuildZooSign(Clone)");
			play.run(1f);
			// Tapping the sign first centres the camera on it, then asks.
			Assert.Equal(sign, Camera.main.transform.position.x, 3);
			Assert.Equal("Build a new dino zoo for 300 wood and 200 stone?", play.label("YesNoDialog/Message"));

			play.tap("YesNoDialog/YesButton");
			play.run(1f);
			Assert.Single(play.server.requests("HouseAction/buildDinoZoo"));
			Assert.Equal(3, count(play, "DinoZoo(Clone)"));
			Assert.Equal(3, play.dbm.tribeInfo.dinoZoos.Count);
			// The wood label drops from 400 to 100, matching the 300 wood in the price.
			Assert.Equal("100", text("BuildZooSign(Clone)/curWoodLbl"));
			Assert.Equal(sign + 11.8f, x("BuildZooSign(Clone)"), 3);
			Assert.Equal(arena + 11.8f, x("Arena"), 3);
			Assert.Equal(backdoor + 11.8f, x("Backdoor(Clone)"), 3);
			Assert.Equal(x("BuildZooSign(Clone)"), Camera.main.transform.position.x, 3);

			// 레벨 5의 세 우리가 다 참: 다음은 레벨 7
			TextMeshEx levelRequire = GameObject.Find("BuildZooSign(Clone)/levelRequireLbl").GetComponent<TextMeshEx>();
			Assert.Equal("Unlocks at tribe level 7", levelRequire.text);
			Assert.True(levelRequire.GetComponent<Renderer>().enabled);
			play.tap("BuildZooSign(Clone)");
			play.run(1f);
			// While the level requirement shows, a tap opens no dialog.
			Assert.Null(GameObject.Find("YesNoDialog"));
		}
	}

	[Fact]
	public void aPenOrMoreSpaceWidensTheBoundaryAndKeepsItsHeight()
	{
		using (var play = new Play()) {
			TribalManager tribal = play.dbm.tribalManager;
			// A known rect is set so the results can be traced: -60 plus a width of 110 gives xMax
			// 50, and the new pen adds 11.8 to reach 61.8. xMin ends 3.4 left of -60, and the y
			// range of -2 to 2 comes straight from the rect.
			tribal.tribalBoundary = new Rect(-60f, -2f, 110f, 4f);
			play.tap("BuildZooSign(Clone)");
			play.run(1f);
			play.tap("YesNoDialog/YesButton");
			play.run(1f);
			tribal.expandSpace();
			Rect bounds = CameraControl.getRuntime().mouseBoundary;
			Assert.Equal(-63.4f, bounds.xMin, 3);
			Assert.Equal(61.8f, bounds.xMax, 3);
			Assert.Equal(-2f, bounds.yMin, 3);
			Assert.Equal(2f, bounds.yMax, 3);
		}
	}

	[Fact]
	public void theSignAsksFirstAndSendsTheShortToTheGatheringCamp()
	{
		using (var play = new Play()) {
			play.tap("BuildZooSign(Clone)");
			play.run(1f);
			play.tap("YesNoDialog/NoButton");
			play.run(1f);
			// Saying no sends no build request and leaves two pens.
			Assert.Empty(play.server.requests("HouseAction/buildDinoZoo"));
			Assert.Equal(2, count(play, "DinoZoo(Clone)"));

			// At 100 wood, below the 300 price, the same tap offers the gathering camp instead.
			play.dbm.tribeInfo.wood = 100;
			play.tap("BuildZooSign(Clone)");
			play.run(1f);
			Assert.Equal("Not enough wood or stone. Go to the gathering camp?", play.label("YesNoDialog/Message"));
			play.tap("YesNoDialog/YesButton");
			play.run(0.5f);
			// The camp must open as a house dialog and be visible, still with no build request.
			Assert.Equal(new object[] { "houseDialogs", play.dbm.tribalManager.houseManager.gatheringCamp }, lastOpened());
			Assert.NotNull(play.dbm.tribalManager.houseManager.gatheringCamp);
			ProduceHouseDialog camp = WindowManager.getRuntime().houseDialogs.produceHouseDialog;
			Assert.True(camp.gameObject.activeSelf && !camp.isHiding());
			Assert.Empty(play.server.requests("HouseAction/buildDinoZoo"));
		}
	}

	[Fact]
	public void atTheLastPenLimitTheSignHides()
	{
		using (var play = new Play()) {
			JsonData tribal = play.player["tribal"];
			// Level 10 plus pens 3 to 5 make five pens after softRestart.
			tribal["tribalLevel"] = 10;
			for (int id = 3; id <= 5; id++)
				tribal["dinoZoos"].Add(JsonMapper.ToObject("{\"id\":" + id + "}"));
			DatabaseManager.softRestart();
			play.run(1f);
			Assert.Equal(1, count(play, "Managers"));
			Assert.Equal(5, count(play, "DinoZoo(Clone)"));
			// At five pens the sign's collider and sprite are both off, so it can be neither
			// tapped nor seen.
			Assert.False(GameObject.Find("BuildZooSign(Clone)").GetComponent<Collider2D>().enabled);
			Assert.False(GameObject.Find("BuildZooSign(Clone)/sign").GetComponent<SpriteRenderer>().enabled);
		}
	}

	[Fact]
	public void theLabAndTheChiefOpenTheirWindows()
	{
		using (var play = new Play()) {
			play.tap("DinoLab(Clone)");
			// No frames run after the tap, so the window stack is already updated when tap
			// returns.
			Assert.Equal(new object[] { "houseDialogs", play.dbm.tribalManager.zooManager.dinoLab }, lastOpened());
			play.tap("HouseOfChiefs(Clone)/avatar");
			Assert.Equal(new object[] { WindowManager.Portal.houseOfChiefs }, lastOpened());
		}
	}

	// The newcomer waiting at the stop sign once the next one's delay has passed.
	static Villager newcomer(Play play)
	{
		// Waiting the default move-in delay lets the next newcomer arrive before newPeople is
		// read.
		play.run(SLGpeopleManager.defaultMoveInDelay);
		return play.dbm.tribalManager.GetComponent<SLGpeopleManager>().newPeople;
	}

	[Fact]
	public void newcomersGoWithTheVillageOnAReboot()
	{
		using (var play = new Play()) {
			// The first newcomer moves into House_01 and a second one arrives, giving two Newcomer
			// objects before the reboot and none after.
			play.drag(newcomer(play).transform.position, GameObject.Find("House_01(Clone)").transform.position);
			newcomer(play);
			Assert.Equal(2, count(play, "Newcomer(Clone)"));
			DatabaseManager.reboot();
			play.run(2f);
			Assert.Equal(0, count(play, "Newcomer(Clone)"));
		}
	}

	[Fact]
	public void aFullHouseSendsTheNewcomerBackToTheSign()
	{
		using (var play = new Play()) {
			HouseManager houses = play.dbm.tribalManager.houseManager;
			Villager waiting = newcomer(play);
			// 채집 캠프의 한 자리에는 이미 2번이 삶
			play.drag(waiting.transform.position, houses.gatheringCamp.transform.position);
			// The camp's only slot is taken, so the newcomer snaps back to the stop sign's x and
			// stays the waiting one. The camp still lists only resident 2.
			Assert.Equal(houses.stopSign.transform.position.x, waiting.transform.position.x, 3);
			Assert.Equal(new[] { 2 }, houses.gatheringCamp.peopleInHouse);
			Assert.Same(waiting, newcomer(play));
		}
	}

	[Fact]
	public void aPlusTribeCollectsItsDailySoulGemsOnce()
	{
		using (var play = playWith(tribal => tribal["plus"] = true)) {
			string sculpture = "HouseOfChiefs(Clone)/FortuneSculpture(Clone)/sculpture";
			play.tap(sculpture);
			play.run(1f);
			Assert.Single(play.server.requests("HocAction/harvestDailyIncome"));
			Assert.Equal(120, play.dbm.tribeInfo.soulGem);
			play.tap(sculpture);
			play.run(1f);
			// A second tap sends no new harvest request.
			Assert.Single(play.server.requests("HocAction/harvestDailyIncome"));

			// 서버는 이미 받았다고 알고 있음
			play.dbm.tribeInfo.hocMemberInfo.isReceived = false;
			play.tap(sculpture);
			play.run(1f);
			// With isReceived forced back to false, the client asks again and the refusal shows in
			// ConfirmDialog. The soul gems stay at 120 in both tribeInfo and the player data.
			Assert.StartsWith("No daily soul gems to collect<p>(HVDI-", play.label("ConfirmDialog/Message"));
			play.tap("ConfirmDialog/OkButton");
			play.run(0.5f);
			Assert.Equal(120, play.dbm.tribeInfo.soulGem);
			Assert.Equal(120, (int)play.player["tribal"]["soulGem"]);
		}
	}

	[Fact]
	public void tappingOneGhostFireCollectsThemAllWithTheirMarks()
	{
		using (var play = new Play()) {
			// Tapping one of the two ghost fires removes both, along with both FireAndDirt marks,
			// and empties ghostfires.
			play.tap("BigGhostFire(Clone)");
			play.run(2f);
			Assert.Equal(0, count(play, "BigGhostFire(Clone)"));
			Assert.Equal(0, count(play, "FireAndDirt(Clone)"));
			Assert.Empty(play.dbm.tribeInfo.ghostfires);
		}
	}

	[Fact]
	public void aCountFiresOnceWhenItLandsAndFloatsShowAsFloats()
	{
		using (var play = new Play(false)) {
			var counter = new GameObject("Counter").AddComponent<NumberAddAnimation>();
			counter.targetLable = counter.gameObject.AddComponent<UILabel>();
			int finished = 0;
			// finished counts numberAddAnimationOver events; two target changes must raise exactly
			// two.
			counter.numberAddAnimationOver += go => finished++;
			counter.init(0);
			counter.changeTargetNumber(5);
			play.run(1f);
			Assert.Equal("5", counter.targetLable.text);
			counter.changeTargetNumber(50);
			play.run(2f);
			Assert.Equal("50", counter.targetLable.text);
			Assert.Equal(2, finished);

			// init(0.2f) shows "0.2" at once, so fractions are not rounded to whole numbers.
			counter.init(0.2f);
			Assert.Equal("0.2", counter.targetLable.text);
		}
	}
}
