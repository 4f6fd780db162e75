/*
 * Drives the arena lessons and the chief's house construction through Play. Each test opens only
 * the tasks it names, boots, and taps past the hints. It then checks that the server's record and
 * the client's tribe agree, and that the tutor's blocker is down at the end. The helpers build
 * backpack items, read stack amounts, add an arena dino to the seed and replay task 541's taps.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The arena lessons (540-545) and the chief's house construction (560), from the start.
public class TutorialArenaTests
{
	static MissionTutorialTutor tutor(Play play) { return play.dbm.tutor; }

	/// <summary>
	/// Builds a backpack entry with the type and amount fields of the server's record.
	/// </summary>
	static JsonData item(int type, int amount)
	{
		var item = new JsonData();
		item["type"] = type;
		item["amount"] = amount;
		return item;
	}

	/// <summary>
	/// Gives the first stack of that type's amount, or 0 when the backpack has no such stack.
	/// </summary>
	static int amountOf(JsonData backpack, int type)
	{
		foreach (JsonData stack in backpack)
			if ((int)stack["type"] == type)
				return (int)stack["amount"];
		return 0;
	}

	// The tribe owns an arena dino (static id 620, id 3), in no pen.
	static void withArenaDino(JsonData tribal)
	{
		// Copies the second seed dino through its JSON text, so editing the copy leaves the
		// original entry untouched.
		JsonData dino = JsonMapper.ToObject(tribal["dinos"][1].ToJson());
		dino["id"] = 3;
		dino["staticId"] = 620;
		dino["dinoZooId"] = 0;
		tribal["dinos"].Add(dino);
	}

	[Fact]
	public void task540GrantsItsRewardsAndCloses()
	{
		using (var play = new Play(new[] { 540 })) {
			play.run(1f);
			play.tapOn();
			play.run(0.5f);
			Assert.True(play.closed(540));
			Assert.Equal(1, play.dbm.tribeInfo.backpack.Find(x => x.type == 6012).amount);
			// Voucher 6012 must appear once in both the client's backpack and the server's.
			Assert.Equal(1, amountOf(play.player["tribal"]["backpack"], 6012));
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	// 541 ends with the new arena dino attacking, defending and in the arena.
	static void assertArenaDino(Play play, int staticId)
	{
		JsonData tribal = play.player["tribal"];
		JsonData dino = null;
		// When several dinos share the static id, the last one is used.
		foreach (JsonData d in tribal["dinos"])
			if ((int)d["staticId"] == staticId)
				dino = d;
		Assert.NotNull(dino);
		Assert.True(play.closed(541));
		// The same dino must be the server's arena attacker, defender and pen dino, and the dino
		// that the client's arena pen shows.
		Assert.Equal((int)dino["id"], (int)tribal["arenaAttackerDinoId"]);
		Assert.Equal((int)dino["id"], (int)tribal["arenaDefenderDinoId"]);
		Assert.Equal((int)dino["id"], (int)tribal["arenaZooDinoId"]);
		Assert.Equal((int)dino["id"], play.dbm.tribalManager.zooManager.ArenaZoo.dino.data.id);
		Assert.False(tutor(play).blocker.gameObject.activeSelf);
	}

	static void runTask541(Play play)
	{
		play.run(1f);
		play.tapOn();
		play.run(3f);
		play.tapOn();
		// A hint tap, 3 s for the dino to arrive, another tap, then time for the server reply.
		play.run(0.5f);
	}

	[Fact]
	public void task541DrawsTheVoucherOf540ForTheArenaDino()
	{
		using (var play = new Play(new[] { 541 }, tribal => tribal["backpack"].Add(item(6012, 1)))) {
			runTask541(play);
			// The voucher is gone on both sides, and the newest dino must be one of the two the
			// draw can give.
			Assert.Equal(0, amountOf(play.player["tribal"]["backpack"], 6012));
			Assert.Null(play.dbm.tribeInfo.backpack.Find(x => x.type == 6012));
			int staticId = play.dbm.tribeInfo.dinos.Last().staticDataID;
			Assert.Contains(staticId, new[] { 601, 650 });
			assertArenaDino(play, staticId);
		}
	}

	[Fact]
	public void task541HatchesAnArenaEgg()
	{
		using (var play = new Play(new[] { 541 }, tribal => tribal["backpack"].Add(item(2650, 1)))) {
			play.run(1f);
			play.tapOn();
			// Hatching the egg needs a 13 s wait before the second tap, longer than the voucher
			// draw.
			play.run(13f);
			play.tapOn();
			play.run(0.5f);
			Assert.Null(play.dbm.tribeInfo.backpack.Find(x => x.type == 2650));
			assertArenaDino(play, 650);
		}
	}

	[Fact]
	public void task541SendsAnOwnedArenaDinoIn()
	{
		using (var play = new Play(new[] { 541 }, withArenaDino)) {
			runTask541(play);
			// The owned dino is used as it is, so no dino is added and the count stays at three.
			Assert.Equal(3, play.dbm.tribeInfo.dinos.Count);
			assertArenaDino(play, 620);
		}
	}

	[Fact]
	public void task542WalksTheArenaEditDialogAndCloses()
	{
		using (var play = new Play(new[] { 542 }, withArenaDino)) {
			play.run(1f);
			play.tapOn();
			play.run(0.5f);
			Zoo arena = play.dbm.tribalManager.zooManager.ArenaZoo;
			// A tap two units to the right of the arena's centre opens its edit dialog.
			Host.tapAt(arena.transform.position + Vector3.right * 2f);
			play.run(1f);
			Assert.True(WindowManager.getRuntime().houseDialogs.arenaEditDlg.gameObject.activeSelf);
			play.tapOn(4);
			play.tapOn();
			play.tap("WindowManager/ArenaEditDialog(Clone)/ButtonCancel");
			play.run(0.5f);
			Assert.True(play.closed(542));
			Assert.False(WindowManager.getRuntime().houseDialogs.arenaEditDlg.gameObject.activeSelf);
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	/// <summary>
	/// Path prefix of the bottom bar's buttons.
	/// </summary>
	const string bar = "WindowManager/NaviBars(Clone)/slgSliderPanel/";

	[Fact]
	public void task543LeadsToTheArenaDinoSelectionAndCloses()
	{
		using (var play = new Play(new[] { 543 })) {
			play.tapOn();
			play.run(1f);
			play.tap(bar + "combatNaviBar/combatBtn");
			play.run(0.5f);
			play.tapOn();
			play.tap("CombatModeSelectDialog(Clone)/ArenaBtn");
			play.run(0.5f);
			Assert.True(WindowManager.getRuntime().pvpDialogs.aernaDionSelctDialog.gameObject.activeSelf);
			play.tapOn(3);
			play.run(0.5f);
			Assert.True(play.closed(543));
			Transform feed = WindowManager.getRuntime().pvpDialogs.aernaDionSelctDialog.transform.Find("DinoCombatInfoPannel/FeedPanel");
			Assert.True(feed.Find("FoodFeedButton").GetComponent<BoxCollider2D>().enabled);
		}
	}

	[Fact]
	public void task544ConvertsOneSoulBonePerRewardUnit()
	{
		using (var play = new Play(new[] { 544 })) {
			play.run(1f);
			Assert.True(play.closed(544));
			// The server must hold two more soul bones than the seed, one per unit of reward item
			// 2101, and the client must have no 2101 left.
			Assert.Equal(play.server.state["newMember"]["tribal"]["soulBones"].Count + 2, play.player["tribal"]["soulBones"].Count);
			Assert.Null(play.dbm.tribeInfo.backpack.Find(x => x.type == 2101));
		}
	}

	[Fact]
	public void task545LeadsToTheMarketsArenaPageAndCloses()
	{
		using (var play = new Play(new[] { 545 })) {
			play.tapOn(2);
			play.run(1f);
			play.tap(bar + "menuNaviBar/menuBtn");
			play.run(0.5f);
			Host.tap(WindowManager.getRuntime().menuDialogs.mainMenuDialog.market.gameObject);
			play.run(0.5f);
			Host.tap(WindowManager.getRuntime().menuDialogs.marketDialog.marketPageBtn3.gameObject);
			play.run(0.5f);
			play.tapOn();
			play.run(1f);
			play.tapOn();
			play.run(0.5f);
			Assert.True(play.closed(545));
			// The market page's refresh button must take taps again after the lesson.
			Assert.True(WindowManager.getRuntime().menuDialogs.marketDialog.marketPage.transform.Find("RefreshBtn").GetComponent<BoxCollider2D>().enabled);
			Assert.False(tutor(play).blocker.gameObject.activeSelf);
		}
	}

	// The cancel button sits apart from the dialog's other buttons, so its tap closes the dialog.
	[Fact]
	public void theCombatDialogsCancelButtonClosesIt()
	{
		using (var play = new Play()) {
			WindowManager.getRuntime().show(WindowManager.getRuntime().pvpDialogs.combatModeSelectDialog);
			play.tap("CombatModeSelectDialog(Clone)/ButtonCancel");
			// After the cancel tap no window is left showing.
			Assert.False(WindowManager.getRuntime().isShowing());
		}
	}

	[Fact]
	public void theConstructionMissionMovesOnByOneStepPerMaterialDraggedIn()
	{
		using (var play = new Play(new[] { 560 })) {
			var hoc = (HOCconstruction)play.dbm.tribalManager.houseManager.houseOfChiefs;
			HOCbuildingPanel panel = hoc.buildingPanel;
			Assert.True(panel.gameObject.activeSelf);
			Vector3 material = panel.dragStartArea.transform.position;
			Vector3 place = panel.dragEndArea.transform.position;
			play.run(1f);
			// Only a drag that ends on the drop area counts toward progress.
			play.drag(material, place);
			Assert.Equal(1, hoc.progress);
			play.run(1f);
			// A drop three units off the area leaves progress at 1.
			play.drag(material, place + Vector3.right * 3f);
			Assert.Equal(1, hoc.progress);
			play.drag(material, place);
			// The second good drop ends the construction, so the panel hides.
			Assert.Equal(2, hoc.progress);
			Assert.False(panel.gameObject.activeSelf);
			play.run(0.5f);
			Assert.True(play.closed(560));
			// After a reboot the chief's house is rebuilt from the server's record and is no
			// longer a HOCconstruction.
			DatabaseManager.reboot();
			play.run(1f);
			Assert.IsNotType<HOCconstruction>(play.dbm.tribalManager.houseManager.houseOfChiefs);
		}
	}
}
