/*
 * Checks TribalInfoObject built from the login data of a booted Play. It covers the ToObject and
 * parse round trip of its lists and maps, and the links between villagers and dinos. It also
 * covers the counts and scores taken from building types, the crafting and blessing rules, the
 * daily friendly-point cap and the dino swap helper.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class TribeTests
{
	[Fact]
	public void theTribeFromLoginSurvivesToObjectAndParseAgain()
	{
		using (var play = new Play()) {
			TribalInfoObject tribe = play.dbm.tribeInfo;
			Assert.Equal(play.dbm.id, tribe.memberID);
			// The flag is changed before the round trip, so the later assert shows that a changed
			// value is written back, not only the login value.
			tribe.hocMemberInfo.isReceived = true;
			TribalInfoObject again = new TribalInfoObject(tribe.ToObject());
			Assert.Equal(new[] { "Oog", "Bok", "Ama" }, again.people.ConvertAll(p => p.nickname).ToArray());
			Assert.Equal(7, again.houses.Count);
			Assert.Equal(new List<int> { 2, 9 }, again.houses[1].defendedAreaPeopleSequence);
			Assert.Equal(new List<int> { 3101, -1 }, again.dinos[0].battleItems);
			Assert.Equal(3, again.soulBoneBackPack[0].abilities.Count);
			Assert.Equal(0.125f, again.soulBoneBackPack[0].abilities[1].value);
			// After parsing, the set's bone is the same object as the backpack entry, not an equal
			// copy.
			Assert.Same(again.soulBoneBackPack[1], again.soulBoneSetList[0].soulBones[1]);
			Assert.Equal(new List<int> { 1 }, again.pveProgress);
			Assert.Equal(2, again.evoItemProductionInfos[11].amount);
			Assert.Equal(1, again.discovery[0].id);
			Assert.Equal(2, again.produceDataList[121].peopleID);
			Assert.Equal(new List<float> { -3.4f, -10.2f }, again.ghostfires);
			Assert.True(again.hocMemberInfo.isReceived);
			Assert.Equal("ROC", play.dbm.guildSummary.initials);
		}
	}

	[Fact]
	public void equippedVillagersAreLinkedAndMissingOnesCleared()
	{
		using (var play = new Play()) {
			TribalInfoObject tribe = play.dbm.tribeInfo;
			Assert.Same(tribe.dinos[0], tribe.people[2].equipDino);
			// This equip slot is expected to read -1 after linking.
			Assert.Equal(-1, tribe.dinos[1].equipPeopleIds[0]);
		}
	}

	[Fact]
	public void anEnemyTribeWithoutStagesParses()
	{
		// A reply with no stage progress and no wood parses to an empty progress list and -1 wood.
		var enemy = new TribalInfoObject(JsonMapper.ToObject("{\"memberId\":5,\"coin\":10}"));
		Assert.Empty(enemy.pveProgress);
		Assert.Equal(-1, enemy.wood);
	}

	[Fact]
	public void countsAndScoresFollowTheBuildingTypes()
	{
		using (var play = new Play(false)) {
			// Bok (villager 2) heals in the gathering camp.
			play.server.state["newMember"]["tribal"]["produceResource"].Add(JsonMapper.ToObject("{\"produceId\": 143, \"peopleId\": 2, \"startTime\": 0}"));
			play.boot();
			TribalInfoObject tribe = play.dbm.tribeInfo;
			Assert.Equal(5, TribalInfoObject.houseCount(tribe));
			Assert.Equal(2, TribalInfoObject.towerCount(tribe));
			// houseCount and towerCount split the houses by type (5 and 2), while getTowerCount
			// gives 7, the count of all seven houses.
			Assert.Equal(7, tribe.getTowerCount());
			Assert.Equal(62, tribe.getDefensePoint());
			Assert.Equal(80, tribe.getConstructionPoint());
			Assert.True(tribe.isHealingSomeone(2));
			Assert.False(tribe.isHealingSomeone(3));
		}
	}

	[Fact]
	public void craftingNeedsOneStackAtTheRate()
	{
		using (var play = new Play()) {
			Assert.True(play.dbm.tribeInfo.isCraftDinosAvaliable(play.dbm));
			// At 36 pieces per dino no stack is large enough, so crafting becomes unavailable.
			play.dbm.dinoPiecesToDinoRate = 36;
			Assert.False(play.dbm.tribeInfo.isCraftDinosAvaliable(play.dbm));
		}
	}

	[Fact]
	public void blessingParameterFallsBackToItsDefault()
	{
		using (var play = new Play()) {
			Assert.Equal(0.1f, TribalInfoObject.getBlessingParameter(play.dbm.tribeInfo, play.dbm, DatabaseManager.BlessingEffect.dinoAtk, 1));
			// An empty tribe gives back the fallback passed in, 1.5.
			Assert.Equal(1.5f, TribalInfoObject.getBlessingParameter(new TribalInfoObject(), play.dbm, DatabaseManager.BlessingEffect.dinoAtk, 0, 1.5f));
		}
	}

	[Fact]
	public void friendlyPointsStopAtTheDailyCapWithADialog()
	{
		using (var play = new Play()) {
			TribalInfoObject tribe = play.dbm.tribeInfo;
			// Adding 10 stays under the cap: friendlyPoint goes from 40 to 50 and no dialog opens.
			tribe.addFriendlyPoint(10);
			play.run(0.1f);
			Assert.Equal(50, tribe.friendlyPoint);
			Assert.Null(GameObject.Find("ConfirmDialog"));
			// Adding 20 would pass the daily cap, so only 10 is added: 60 points, 100 received
			// today, and the cap dialog shows.
			tribe.addFriendlyPoint(20);
			play.run(0.1f);
			Assert.Equal(100, tribe.receiveFriendlyPoint);
			Assert.Equal(60, tribe.friendlyPoint);
			Assert.Equal("You have received the most friendly points for today.", play.label("ConfirmDialog/Message"));
		}
	}

	[Fact]
	public void swappingPutsTheChosenDinoFirst()
	{
		using (var play = new Play()) {
			List<DinoDynamicInfoObject> team = new List<DinoDynamicInfoObject>(play.dbm.tribeInfo.dinos);
			TribalInfoObject.swapDinoToFirst(team, 2);
			Assert.Equal(new[] { 2, 1 }, team.ConvertAll(d => d.id).ToArray());
			// An id that is not in the team leaves the order as it is.
			TribalInfoObject.swapDinoToFirst(team, 7);
			Assert.Equal(2, team[0].id);
		}
	}
}
