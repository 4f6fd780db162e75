/*
 * Checks that the arena objects built from LitJson data read the keys given and fall back to
 * defaults for the ones left out.
 */
using LitJson;
using Xunit;

public class ArenaTests
{
	[Fact]
	public void memberAndSetInfoReadTheirKeysAndRewards()
	{
		var set = new ArenaSetInfoObject(JsonMapper.ToObject("{\"memberInfo\":{\"memberId\":9,\"showId\":52009,\"memberNameInfo\":{\"name\":\"Zed\"},\"countryName\":\"Ash\",\"fbFriend\":true},\"atkWinRank\":3,\"normalWinReward\":[{\"type\":1,\"amount\":70}]}"));
		Assert.Equal(52009, set.memberInfo.showId);
		Assert.Equal("Zed", set.memberInfo.memberNameInfoObject.name);
		Assert.True(set.memberInfo.fbFriend);
		// The JSON has no img key, so an empty string is the expected default; plusLoseReward is
		// absent too and must read as an empty list, not null.
		Assert.Equal(string.Empty, set.memberInfo.img);
		Assert.Equal(3, set.atkWinRank);
		Assert.Equal(70, set.normalWinReward[0].amount);
		Assert.Empty(set.plusLoseReward);
	}

	[Fact]
	public void rankingRowShowsTheArenaRank()
	{
		var row = new ArenaRankingInfoObject(JsonMapper.ToObject("{\"standingsPoint\":320,\"arenaRank\":4,\"memberInfo\":{\"showId\":52001,\"name\":\"Grok\"}}"));
		Assert.Equal(320, row.standingsPoint);
		Assert.Equal("Grok", row.memberInfo.name);
		// scores().first is expected to show the arena rank 4 as the text "4".
		Assert.Equal("4", row.scores().first);
		// An empty object has no arenaRank key, and the row is expected to read -1.
		Assert.Equal(-1, new ArenaRankingInfoObject(JsonMapper.ToObject("{}")).arenaRank);
	}
}
