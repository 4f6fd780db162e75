/*
 * Drives the DatabaseManager's server commands end to end against the fake server held by Play.
 * Each test starts command coroutines, advances simulated time with run, then checks three things
 * together: the request bodies the server recorded, the player record in the server state, and the
 * client objects on dbm. Several commands may be started before one run, and the checks after it
 * expect all of them to have finished. Failure cases read the ConfirmDialog message, whose text
 * ends in a parenthesised code prefix, and tap OK to trigger what follows.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class CommandTests
{
	/// <summary>
	/// Returns the most recent request body the server recorded for the API. It fails the test at
	/// once if that API was never called, so a missing request is not hidden behind a later index
	/// error.
	/// </summary>
	static JsonData last(Play play, string api)
	{
		List<JsonData> requests = play.server.requests(api);
		Assert.NotEmpty(requests);
		return requests[requests.Count - 1];
	}

	/// <summary>
	/// Searches the server's battle list by id and returns null when it is absent, so a caller that
	/// indexes the result throws instead of failing an assertion.
	/// </summary>
	static JsonData battle(Play play, long id)
	{
		foreach (JsonData b in play.server.state["battles"])
			if ((long)b["id"] == id)
				return b;
		return null;
	}

	[Fact]
	public void friendBattleRunsFromAssignmentToItsEnd()
	{
		using (var play = new Play()) {
			bool assigned = false;
			// The callback receives the command's success flag. 52001 is expected to be a friend,
			// so the flag should be true and the set information should switch to vsfriend mode.
			play.start(play.dbm.assignPvpList(52001, ok => assigned = ok));
			play.run(0.5f);
			Assert.True(assigned);
			Assert.Equal(52001, (int)last(play, "PvpAction/assignPvpList")["memberId"]);
			PvPSetInfoObject set = play.dbm.pvpSetInfoObject;
			Assert.Equal(PvPuiManager.PvpModeSet.vsfriend, set.pvpMode);
			Assert.Equal("Grok", set.memberName);
			Assert.False(set.isFbFriend);
			Assert.Equal(0, set.winStandingsPoint);
			Assert.Equal(150, set.winRewards[0].amount);
			Assert.Equal(901, play.dbm.enemyTribeInfo.memberID);
			Assert.Equal("ROC", play.dbm.enemyGuildSummary.initials);

			// Both commands are started before running, so the FP spend and the end of the battle
			// are sent within the same half second. The friendly points, the sent result and the
			// server's closed battle are then checked together.
			play.start(play.dbm.spendFPforVsFriend());
			play.start(play.dbm.endFriendPvP(set.id, 1));
			play.run(0.5f);
			Assert.Equal(30, (int)play.player["tribal"]["friendlyPoint"]);
			Assert.Equal(1, (int)last(play, "PvpAction/endFriendPvp")["pvpSet"]["result"]);
			Assert.False((bool)battle(play, set.id)["open"]);

			// Reading another member's list puts the client into practice mode with an enemy guild
			// id of -1. Quitting the friend list then marks that practice battle with result -1.
			play.start(play.dbm.readFriendlyPvpList(52002));
			play.run(0.5f);
			Assert.Equal(PvPuiManager.PvpModeSet.practice, play.dbm.pvpSetInfoObject.pvpMode);
			Assert.Equal(-1, play.dbm.enemyGuildSummary.id);
			long practice = play.dbm.pvpSetInfoObject.id;
			play.start(play.dbm.quitFriendList());
			play.run(0.5f);
			Assert.Equal(-1, (int)battle(play, practice)["result"]);

			// Assigning a real battle and quitting it records result 0, unlike the -1 left by
			// quitting from the list.
			play.start(play.dbm.assignPvpList(52002, ok => assigned = ok));
			play.run(0.5f);
			play.start(play.dbm.quitFriendPvP());
			play.run(0.5f);
			Assert.Equal(0, (int)battle(play, play.dbm.pvpSetInfoObject.id)["result"]);
		}
	}

	[Fact]
	public void assigningSomeoneWhoIsNoFriendShowsTheErrorAndAnswersFalse()
	{
		using (var play = new Play()) {
			bool? assigned = null;
			// The nullable flag tells "not answered yet" apart from false. The callback stays
			// unanswered while the error dialog is up and becomes false after OK.
			play.start(play.dbm.assignPvpList(52005, ok => assigned = ok));
			play.run(0.5f);
			Assert.StartsWith("Not a friend: 52005<p>(PAPL-", play.label("ConfirmDialog/Message"));
			Assert.Null(assigned);
			play.tap("ConfirmDialog/OkButton");
			play.run(0.2f);
			Assert.False(assigned);
			// A single login shows that the not-friend error does not reboot the game, unlike the
			// system errors in FoundationTests.
			Assert.Single(play.server.requests("MemberAction/login"));
		}
	}

	[Fact]
	public void rankedAndRaidBattlesUseAttemptsAndFillTheLogs()
	{
		using (var play = new Play()) {
			// The battles are copied out first so that the first battle's id can be taken as the
			// raid to end.
			var open = new List<JsonData>();
			foreach (JsonData b in play.server.state["battles"])
				open.Add(b);
			long raid = (long)open[0]["id"];
			// The arguments trace into the request: 55.5 becomes pvpSet.dinoHp, the dictionary is
			// sent as a JSON string, and the house coin list is sent as houseCoin.
			play.start(play.dbm.endPvP(raid, 1, 30, 1, 55.5f, 2, new List<PvPHouseCoinInfoObject> { new PvPHouseCoinInfoObject { houseId = 4, coin = 20 } }, new Dictionary<string, string> { { "turn", "3" } }, new List<int> { 3101 }));
			play.run(0.5f);
			JsonData end = last(play, "PvpAction/endPvp");
			Assert.Equal(55.5, (double)end["pvpSet"]["dinoHp"]);
			Assert.Equal("{\"turn\":\"3\"}", (string)end["pvpSet"]["pvpprocess"]);
			Assert.Equal(20, (int)end["pvpSet"]["houseCoin"][0]["coin"]);
			Assert.Equal(5050, (int)play.player["tribal"]["coin"]);
			Assert.Equal(1, (int)play.player["tribal"]["pvpRaidNum"]);

			// Four commands are started together, and after one second all their effects are
			// expected: raid attempts at 6, gems at 60, and the attack and defence logs filled.
			play.start(play.dbm.quitPVP(1, 0f));
			play.start(play.dbm.buyPvpRaidNumber());
			play.start(play.dbm.buyPvpRankNumber());
			play.start(play.dbm.readPvpLogList());
			play.run(1f);
			Assert.Equal(0, (int)play.player["tribal"]["pvpRankNum"] - 5);
			Assert.Equal(6, (int)play.player["tribal"]["pvpRaidNum"]);
			Assert.Equal(60, (int)play.player["tribal"]["soulGem"]);
			Assert.Single(play.dbm.pvpAttackerRaidLogs);
			Assert.Single(play.dbm.pvpDefenderRaidLogs);
			Assert.Equal(0, play.dbm.pvpAttackerRankLogs[0].result);
			Assert.Empty(play.dbm.pvpDefenderRankLogs);
			Assert.Single(play.dbm.dvdDefenderRankLogs);

			// Quitting the candidate first leaves nothing to quit, so the following quitPVP is
			// answered with the PQUP error dialog.
			play.start(play.dbm.quitPvpCandidate());
			play.run(0.5f);
			play.start(play.dbm.quitPVP(1, 0f));
			play.run(0.5f);
			Assert.StartsWith("No battle to quit<p>(PQUP-", play.label("ConfirmDialog/Message"));
		}
	}

	[Fact]
	public void pveRewardsComeFromTheStageAndTheFirstClearOnlyOnce()
	{
		using (var play = new Play()) {
			// Starts from an empty set object; the asserts below read the rewards that startPvE
			// put into pvpSetInfoObject.
			play.dbm.pvpSetInfoObject = new PvPSetInfoObject();
			play.start(play.dbm.startPvE(2, 1, new List<int> { 3, 2 }));
			play.run(0.5f);
			// The stamina list reaches the server in the order given, 3 then 2.
			Assert.Equal(new[] { 3, 2 }, ints(last(play, "PveAction/startPve")["pveSet"]["peopleStaminaCost"]));
			Assert.Equal(10, play.dbm.pvpSetInfoObject.extraWinRewards[0].amount);
			Assert.Equal(300, play.dbm.pvpSetInfoObject.winRewards[0].amount);

			play.start(play.dbm.endPvE(play.dbm.pvpSetInfoObject.id, 1, 3, 40, 1, 80f, new List<PvPHouseCoinInfoObject>(), new List<int>()));
			play.run(0.5f);
			Assert.Equal(3, (int)last(play, "PveAction/endPve")["pveSet"]["star"]);
			Assert.Equal(110, (int)play.player["tribal"]["soulGem"]);
			Assert.Equal(5340, (int)play.player["tribal"]["coin"]);

			// Starting the same stage again after a clear brings no extra reward, because the
			// first-clear bonus has already been granted.
			play.start(play.dbm.startPvE(2, 1, new List<int>()));
			play.run(0.5f);
			Assert.Empty(play.dbm.pvpSetInfoObject.extraWinRewards);
			play.start(play.dbm.quitPVE(1, 0f));
			play.run(0.5f);
			Assert.False((bool)battle(play, play.dbm.pvpSetInfoObject.id)["open"]);
		}
	}

	/// <summary>
	/// Copies a JSON array into an int array element by element so xUnit can compare it with an
	/// int[] literal.
	/// </summary>
	static int[] ints(JsonData array)
	{
		var values = new int[array.Count];
		for (int i = 0; i < values.Length; i++)
			values[i] = (int)array[i];
		return values;
	}

	[Fact]
	public void nationWarFillsTheStationsSlotsAndCountsTheWins()
	{
		using (var play = new Play()) {
			// Station 2 fills a six-slot list: index 2 is left null, and index 3 holds station 2's
			// first opponent with set id 0.
			play.start(play.dbm.readNationWarList(2, false));
			play.run(0.5f);
			Assert.Equal(6, play.dbm.nationWarOpponentSummaries.Count);
			Assert.Null(play.dbm.nationWarOpponentSummaries[2]);
			Assert.Equal(PvPuiManager.PvpModeSet.nationWar, play.dbm.nationWarOpponentSummaries[3].pvpMode);
			Assert.Equal(0, play.dbm.nationWarOpponentSummaries[3].id);
			string first = play.dbm.nationWarOpponentSummaries[3].memberName;
			Assert.Equal(play.dbm.nationWarOpponentTribes[3].memberID, play.dbm.nationWarOpponentSummaries[3].memberId);

			// Passing true asks the server to reset the list for point 2, which brings a different
			// first opponent.
			play.start(play.dbm.readNationWarList(2, true));
			play.run(0.5f);
			Assert.Equal(2, (int)last(play, "PvpAction/resetNationWarList")["point"]);
			Assert.NotEqual(first, play.dbm.nationWarOpponentSummaries[3].memberName);

			play.start(play.dbm.buyNationWar());
			// The three arrays run in parallel per opponent: member ids, dinos and results. With
			// results 1, 0, 1 the status counts 2 wins.
			play.start(play.dbm.endNationWar(2, new long[] { 901, 902, 903 }, new[] { 1, 2, 99 }, new[] { 1, 0, 1 }));
			play.start(play.dbm.readNationWarStatus());
			play.start(play.dbm.getNationWarRankingList());
			play.run(1f);
			// 쓴 횟수: 0 - 3 (산 것) + 1; 보석: 100 - 10 (새 상대) - 30
			Assert.Equal(-2, play.dbm.nationWarStatus.nationWarTimes);
			Assert.Equal(60, (int)play.player["tribal"]["soulGem"]);
			Assert.Equal(2, play.dbm.nationWarStatus.wins);
			JsonData end = last(play, "PvpAction/endNationWar");
			Assert.Equal(2, end["battleItems"].Count);
			Assert.Equal(3101, (int)end["battleItems"][0][0]);
			// The second board is expected to start with the player and to list standings points
			// in ascending order.
			List<RankingInfoObject> board = play.dbm.nationWarRankingList[1];
			Assert.Equal(play.dbm.userInfo.showId, board[0].memberInfo.showId);
			Assert.Equal(new[] { 0, 5, 10, 20, 20 }, board.ConvertAll(r => r.standingsPoint).ToArray());
		}
	}

	[Fact]
	public void skippingACutsceneAndRenamingAVillagerReachTheServer()
	{
		using (var play = new Play()) {
			play.start(play.dbm.skipCurrentCutscene());
			// The villager at index 1 is sent with peopleId 2, and the server's people entry at
			// the same index shows the new nickname.
			People villager = play.dbm.tribeInfo.people[1];
			villager.nickname = "Bokka";
			play.start(play.dbm.updatePeopleNickname(villager));
			play.run(0.5f);
			Assert.True((bool)play.player["lookedOpCg"]);
			Assert.Equal("Bokka", (string)play.player["tribal"]["people"][1]["nickname"]);
			Assert.Equal(2, (int)last(play, "PeopleAction/updatePeopleNickname")["peopleId"]);
		}
	}

	[Fact]
	public void aFailedEndOfBattleShowsItsErrorAndRestartsTheGame()
	{
		using (var play = new Play()) {
			// Battle id 999 has no open PvE battle on the server, so ending it fails. After OK, a
			// second login shows that the game rebooted.
			play.start(play.dbm.endPvE(999, 1, 1, 0, 1, 1f, new List<PvPHouseCoinInfoObject>(), new List<int>()));
			play.run(0.5f);
			Assert.StartsWith("No open pve battle<p>(EPVE-", play.label("ConfirmDialog/Message"));
			play.tap("ConfirmDialog/OkButton");
			play.run(1f);
			Assert.Equal(2, play.server.requests("MemberAction/login").Count);
		}
	}
}
