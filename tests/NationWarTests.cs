/*
 * Drives the nation war dialogs through taps on named scene objects: entering from the tower,
 * picking a dino per opponent, refreshing opponents for gems, attacking, auto attacking, scouting
 * and closing. Opponent slots come in groups of three per station, so Opponent n of station s
 * reads dbm slot 3·(s−1)+n−1. Picks live in dbm.nationWarDinos and results in nationWarResults,
 * with -1 for none. Each tap is followed by run so the dialog's coroutines and server calls finish
 * before the next step.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class NationWarTests
{
	/// <summary>
	/// These are scene hierarchy paths for GameObject.Find, which finds only active objects.
	/// </summary>
	const string dialogs = "WindowManager/NationWarDialogs(Clone)";
	const string select = dialogs + "/nationWarSelectOpponentDialog";

	/// <summary>
	/// Returns the text at a path, taking the first UILabel if there is one and the TextMeshEx text
	/// otherwise. A missing object fails with the path in the message.
	/// </summary>
	static string text(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no active object at " + path);
		UILabel[] labels = go.GetComponents<UILabel>();
		return labels.Length > 0 ? labels[0].text : go.GetComponent<TextMeshEx>().text;
	}

	// The tower opens the first station's opponents.
	static void enter(Play play)
	{
		play.tap("NationWarTower(Clone)");
		play.run(1f);
	}

	/// <summary>
	/// Taps the opponent's dino hint to open the selection, then taps the numbered dino, giving
	/// each dialog 0.2 seconds to open and close.
	/// </summary>
	static void pick(Play play, int opponent, int dino)
	{
		play.tap(select + "/Opponent" + opponent + "/SelectDinoHint");
		play.run(0.2f);
		play.tap(dialogs + "/DinoSelectDialog(Clone)/Dino" + dino);
		play.run(0.2f);
	}

	[Fact]
	public void theTowerOpensTheFirstStationsOpponents()
	{
		using (var play = new Play()) {
			enter(play);
			// Entering reads the status once and the list for point 1, and the three opponent rows
			// show slots 0 to 2.
			Assert.Single(play.server.requests("PvpAction/readNationWar"));
			Assert.Equal(1, (int)play.server.requests("PvpAction/readNationWarList")[0]["point"]);
			for (int i = 0; i < 3; i++) {
				Assert.Equal(play.dbm.nationWarOpponentSummaries[i].memberName, text(select + "/Opponent" + (i + 1) + "/playerName"));
				Assert.Equal(play.dbm.nationWarOpponentTribes[i].tribalLevel.ToString(), text(select + "/Opponent" + (i + 1) + "/levelLabel"));
			}
		}
	}

	[Fact]
	public void aPickedDinoShowsItsWinRatioAndBackKeepsIt()
	{
		using (var play = new Play()) {
			enter(play);
			pick(play, 1, 2);
			// 0.8 + 0.02 * (6 - 4) + 0.1 (축복)
			Assert.Equal("Win ratio 94%", text(select + "/Opponent1/winRatioLabel"));
			Assert.Equal("(+10%)", text(select + "/Opponent1/winRatioBonusLabel"));

			// Dino 2 is already given to opponent 1, so it is not offered again. Back leaves the
			// first pick as it was and leaves the second row without a ratio.
			play.tap(select + "/Opponent2/SelectDinoHint");
			play.run(0.2f);
			Assert.Null(GameObject.Find(dialogs + "/DinoSelectDialog(Clone)/Dino2"));
			play.tap(dialogs + "/DinoSelectDialog(Clone)/Back");
			play.run(0.2f);
			Assert.Equal("Win ratio 94%", text(select + "/Opponent1/winRatioLabel"));
			Assert.Equal("Win ratio --", text(select + "/Opponent2/winRatioLabel"));

			// Once dinos 2 and 1 are both taken, the third opponent's hint shows the no-free-dino
			// message instead of the list.
			pick(play, 2, 1);
			play.tap(select + "/Opponent3/SelectDinoHint");
			play.run(0.2f);
			Assert.Equal("You have no free dino to send.", play.label("ConfirmDialog/Message"));
		}
	}

	[Fact]
	public void refreshingSpendsGemsForNewOpponentsAndAShortPlayerGoesToTheStore()
	{
		using (var play = new Play()) {
			enter(play);
			pick(play, 1, 1);
			string first = text(select + "/Opponent1/playerName");
			// Refresh asks first, showing a cost of 10; No closes the prompt without sending a
			// reset.
			play.tap(select + "/Refresh");
			play.run(0.2f);
			Assert.Equal("10", play.label("YesNoDialog/Cost"));
			play.tap("YesNoDialog/NoButton");
			play.run(0.5f);
			Assert.Null(GameObject.Find("YesNoDialog"));
			Assert.Empty(play.server.requests("PvpAction/resetNationWarList"));

			play.tap(select + "/Refresh");
			play.run(0.2f);
			// Yes sends one reset and takes 10 of the 100 gems on both client and server. It also
			// clears the earlier pick, whose ratio falls back to --.
			play.tap("YesNoDialog/YesButton");
			play.run(0.5f);
			Assert.Single(play.server.requests("PvpAction/resetNationWarList"));
			Assert.Equal(90, play.dbm.tribeInfo.soulGem);
			Assert.Equal(90, (int)play.player["tribal"]["soulGem"]);
			Assert.NotEqual(first, text(select + "/Opponent1/playerName"));
			Assert.Equal("Win ratio --", text(select + "/Opponent1/winRatioLabel"));

			// Lowering the gems locally to 5, below the cost of 10, turns the prompt into a store
			// offer. Yes closes the selection and pushes the cash store onto the window stack.
			play.dbm.tribeInfo.soulGem = 5;
			play.tap(select + "/Refresh");
			play.run(0.2f);
			Assert.Equal("You need 10 soul gems but have 5. Go to the store?", play.label("YesNoDialog/Message"));
			play.tap("YesNoDialog/YesButton");
			play.run(0.2f);
			Assert.False(GameObject.Find(dialogs + "/nationWarSelectOpponentDialog") != null);
			Assert.Equal(new object[] { "storeDialogs", StoreDialogs.StoreDialogEntry.cashStore }, WindowManager.getRuntime().stack.Peek());
		}
	}

	[Fact]
	public void anAttackFightsTheFirstOpponentAndItsResultCountsAsAWin()
	{
		using (var play = new Play()) {
			enter(play);
			pick(play, 1, 2);
			pick(play, 2, 1);
			// Attack fights opponent 1, whose summary and tribe become the current set and enemy.
			// The dino picked for it, id 2, is expected at the head of the tribe's dinos.
			play.tap(select + "/Attack");
			play.run(1f);
			Assert.Same(play.dbm.nationWarOpponentSummaries[0], play.dbm.pvpSetInfoObject);
			Assert.Same(play.dbm.nationWarOpponentTribes[0], play.dbm.enemyTribeInfo);
			Assert.Equal(new[] { 2, 1, -1 }, play.dbm.nationWarDinos);
			Assert.Equal(new[] { -1, -1, -1 }, play.dbm.nationWarResults);
			Assert.Equal(2, play.dbm.tribeInfo.dinos[0].id);
			Assert.NotNull(GameObject.Find("PVPManagers"));
			Assert.False(Camera.main.transform.Find("Fader").GetComponent<SpriteRenderer>().enabled);

			// Ending the game with 1 reports a manual result (skip false) of 1 for the first
			// opponent. This counts one attempt and one win on both client and server.
			GameObject.Find("PVPManagers").GetComponent<PVPGameManager>().gameOver(1);
			play.run(0.5f);
			JsonData end = play.server.requests("PvpAction/endNationWar")[0];
			Assert.False((bool)end["skip"]);
			Assert.Equal(1, (int)end["results"][0]);
			Assert.Equal(1, play.dbm.nationWarStatus.nationWarTimes);
			Assert.Equal(1, play.dbm.nationWarStatus.wins);
			Assert.Equal(1, (int)play.player["nationWar"]["wins"]);
		}
	}

	[Fact]
	public void withTheAttemptsUsedUpAnAttackAsksToBuyMore()
	{
		using (var play = new Play(false)) {
			// The attempts are used up in the new-member template before boot, which is why the
			// test uses Play(false) and an explicit boot. Buying costs 30, leaving 70 of 100 gems,
			// and the attack then starts.
			play.server.state["newMember"]["nationWar"]["nationWarTimes"] = 3;
			play.boot();
			enter(play);
			play.tap(select + "/Attack");
			play.run(0.2f);
			Assert.Equal("No attempts left. Buy more for 30 soul gems?", play.label("YesNoDialog/Message"));
			play.tap("YesNoDialog/NoButton");
			play.run(0.2f);
			Assert.NotNull(GameObject.Find(select));
			play.tap(select + "/Attack");
			play.run(0.2f);
			play.tap("YesNoDialog/YesButton");
			play.run(1f);
			Assert.Single(play.server.requests("PvpAction/buyNationWar"));
			Assert.Equal(70, play.dbm.tribeInfo.soulGem);
			Assert.Equal(70, (int)play.player["tribal"]["soulGem"]);
			Assert.NotNull(GameObject.Find("PVPManagers"));
		}
	}

	[Fact]
	public void anAutoAttackReportsItsResultsAndAWinOpensTheRewards()
	{
		using (var play = new Play()) {
			enter(play);
			pick(play, 1, 1);
			pick(play, 2, 2);
			play.tap(select + "/AutoAttack");
			play.run(0.5f);
			JsonData end = play.server.requests("PvpAction/endNationWar")[0];
			Assert.True((bool)end["skip"]);
			Assert.Equal(1, (int)end["point"]);
			Assert.Equal(play.dbm.nationWarOpponentSummaries.Count, 3);
			// The dino ids follow the picks, 1 then 2, with -1 for the unpicked third; the stored
			// results match the ones sent.
			Assert.Equal(new[] { 1, 2, -1 }, end["dinoIds"].Cast<JsonData>().Select(x => (int)x).ToArray());
			Assert.Equal(1, play.dbm.nationWarStatus.nationWarTimes);
			// 확률 100%와 94%: 첫 상대는 반드시 이김
			Assert.Equal(1, (int)end["results"][0]);
			Assert.Equal(play.dbm.nationWarResults, end["results"].Cast<JsonData>().Select(x => (int)x).ToArray());
			Assert.StartsWith("You beat ", text(dialogs + "/nationWarAutoCombatResultDialog/Result1"));

			// OK on the result dialog opens the reward dialog for the won battle.
			play.tap(dialogs + "/nationWarAutoCombatResultDialog/OK");
			play.run(0.5f);
			Assert.NotNull(GameObject.Find(dialogs + "/nationWarWinBattleRewardDlg/Reward1"));
			Assert.Equal("1", text(dialogs + "/nationWarWinBattleRewardDlg/Reward1/Standings"));
		}
	}

	[Fact]
	public void scoutingShowsTheStationsOwnOpponentAndBackReturns()
	{
		using (var play = new Play()) {
			// The first station's opponents are read too, so a slot without the station's offset
			// would name one of them.
			enter(play);
			play.tap(dialogs);
			play.run(0.2f);
			// Reopens the selection for station 2 with no picks; its Opponent2 is slot 3 + 1 = 4.
			WindowManager.getRuntime().open("nationWarDialogs", NationWarDialogs.NationWarDialogEntry.selectOpponent, 2, new[] { -1, -1, -1 });
			play.run(1f);
			play.tap(select + "/Opponent2/Scouting");
			play.run(2f);
			GameObject scouted = GameObject.Find("ScoutingTribe");
			Assert.NotNull(scouted);
			Assert.Same(play.dbm.nationWarOpponentTribes[4], scouted.GetComponent<TribalManager>().tribe);
			Assert.Equal(play.dbm.nationWarOpponentSummaries[4].memberName, text(dialogs + "/nationWarScoutingDialog/playerName"));

			// Back removes the scouted tribe and returns to the selection dialog.
			play.tap(dialogs + "/nationWarScoutingDialog/Back");
			play.run(2f);
			Assert.Null(GameObject.Find("ScoutingTribe"));
			Assert.NotNull(GameObject.Find(select));
		}
	}

	[Fact]
	public void aTapOutsideClosesAll()
	{
		using (var play = new Play()) {
			enter(play);
			// A tap on the dialogs root counts as outside: it closes the selection and leaves no
			// nationWarDialogs entry on the window stack.
			play.tap(dialogs);
			play.run(0.2f);
			Assert.Null(GameObject.Find(select));
			Assert.Empty(WindowManager.getRuntime().stack.Where(e => "nationWarDialogs".Equals(e[0])));
		}
	}

	[Fact]
	public void theInfoAndTheRankingShowTheirTexts()
	{
		using (var play = new Play()) {
			WindowManager.getRuntime().open("nationWarDialogs", NationWarDialogs.NationWarDialogEntry.info);
			play.run(0.2f);
			Assert.StartsWith("Beat the three", text(dialogs + "/nationWarInfoDlg/text"));
			play.tap(dialogs);
			play.run(0.2f);

			// The ranking opens with argument 1 and is expected to send one leaderboard read and
			// fill ranking list 0 with seven rows. The points are read from the Points label
			// beside the matching name label.
			WindowManager.getRuntime().open("nationWarDialogs", NationWarDialogs.NationWarDialogEntry.ranking, 1);
			play.run(0.5f);
			Assert.Single(play.server.requests("PvpAction/readNationWarLeaderLoard"));
			Transform tusk = GameObject.Find(dialogs + "/nationWarRankingDialog").GetComponentsInChildren<UILabel>().First(l => l.text == "1. Tusk").transform.parent;
			Assert.Equal("60", tusk.Find("Points").GetComponent<UILabel>().text);
			Assert.Equal(7, play.dbm.nationWarRankingList[0].Count);
		}
	}
}
