/*
 * Round-trips the info objects through LitJson. Each object parses a JSON object, falls back to
 * defaults for missing keys, and writes back under the same keys, which is checked by parsing its
 * own output again.
 */
using LitJson;
using Xunit;

public class InfoObjectTests
{
	[Fact]
	public void settingsParseAndWriteBackWithMissingKeysOn()
	{
		// Only bgm is given, so sfx takes its default of true. Equality is by value: a copy parsed
		// from ToJson equals the original, while a default object does not.
		var settings = new SettingsInfoObject(JsonMapper.ToObject("{\"bgm\":false}"));
		Assert.False(settings.bgm);
		Assert.True(settings.sfx);
		Assert.Equal(settings, new SettingsInfoObject(settings.ToJson()));
		Assert.NotEqual(settings, new SettingsInfoObject());
	}

	[Fact]
	public void soldierInfoParsesAndWritesBackUnderTheSameKeys()
	{
		// The keys don't match the field names: id fills type, type fills attackType and atkBuff
		// fills attackBuff. A missing passiveSkills list reads as empty, and an empty object gives
		// type -1.
		var soldier = new SoldierInfoObject(JsonMapper.ToObject("{\"id\":3,\"type\":2,\"hpBuff\":1.5,\"atkBuff\":2,\"activeSkills\":[7,8]}"));
		Assert.Equal(3, soldier.type);
		Assert.Equal(2, soldier.attackType);
		Assert.Equal(1.5f, soldier.hpBuff);
		Assert.Equal(2f, soldier.attackBuff);
		Assert.Empty(soldier.passiveSkills);

		var again = new SoldierInfoObject(JsonMapper.ToObject(soldier.ToJsonString()));
		Assert.Equal(new[] { 7, 8 }, again.activeSkills);
		Assert.Equal(1.5f, again.hpBuff);
		Assert.Equal(-1, new SoldierInfoObject(new JsonData()).type);
	}

	[Fact]
	public void soldierStaticInfoKeepsItsMultipliersWhenMissing()
	{
		var soldier = new SoldierStaticInfoObject(JsonMapper.ToObject("{\"id\":4,\"type\":1,\"passiveSkills\":[2]}"));
		Assert.Equal(1f, soldier.hpMultiplier);
		Assert.Equal(1f, soldier.dpsMultiplier);
		Assert.Equal(new[] { 2 }, soldier.passiveSkills);
		Assert.Equal(1, new SoldierStaticInfoObject(JsonMapper.ToObject(soldier.ToJsonString())).attackType);
	}

	[Fact]
	public void evoItemAndAdvertisementParseTheirKeys()
	{
		// 4000000000 is beyond int range, so productTime has to be read as long. Absent keys fall
		// back to -1 or to the empty string.
		var item = new EvoItemStaticInfoObject(JsonMapper.ToObject("{\"id\":5,\"amountPerProduction\":2,\"cost\":30,\"productTime\":4000000000}"));
		Assert.Equal(4000000000L, item.productTime);
		Assert.Equal(-1, item.resourceType);

		var ad = new AdvertisementInfoObject(JsonMapper.ToObject("{\"id\":1,\"action\":3,\"startTime\":100}"));
		Assert.Equal(3, ad.advertisementPortal);
		Assert.Equal(100L, ad.advertisementStartTime);
		Assert.Equal(string.Empty, ad.advertisementURL);
		Assert.Equal(-1L, ad.advertisementEndTime);
	}
}
