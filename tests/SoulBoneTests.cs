/*
 * Exercises SoulBoneInfoObject on the first soul bone of a booted tribe and on bones parsed from
 * JSON. It covers how ability values read as ints, strings and signed descriptions, the name, cost
 * and set-bonus texts, and the ToObject round trip.
 */
using LitJson;
using Xunit;

public class SoulBoneTests
{
	[Fact]
	public void abilityValuesAndTextsFollowTheirTypes()
	{
		using (var play = new Play()) {
			SoulBoneInfoObject bone = play.dbm.tribeInfo.soulBoneBackPack[0];
			Assert.Equal(45, bone.getAbilityValueInInt(0));
			Assert.Equal(12, bone.getAbilityValueInInt(1));
			// Abilities 0 and 1 read as whole numbers, while ability 2 keeps its fraction, 1.5,
			// when read as a string.
			Assert.Equal("1.5", bone.getAbilityValueInString(2));
			Assert.Equal("12", bone.getAbilityValueInString(1));
			// The description's sign and unit depend on the ability type: a plus and a percent
			// here, and for focusEnergy a minus and seconds.
			Assert.Equal("+12%", bone.getAbilityValueDescription(1));
			Assert.Equal("-1.5s", SoulBoneInfoObject.getValueDescription(SoulBoneType.focusEnergy, 1.5f));
			Assert.Equal(new[] { "Attack", "Attack", "Charge time" }, bone.getAbilitiesDescription().ToArray());
			// An index past the bone's three abilities reads as 0 instead of failing.
			Assert.Equal(0, bone.getAbilityValueInInt(5));
			Assert.Equal(45f, bone.getAbilityFullValue(SoulBoneType.stableATk));
		}
	}

	[Fact]
	public void nameCostsAndBonusTexts()
	{
		using (var play = new Play()) {
			SoulBoneInfoObject bone = play.dbm.tribeInfo.soulBoneBackPack[0];
			Assert.Equal("Velociraptor<p>Skull", bone.getThisSoulBoneName());
			Assert.Equal("Soul bone<p>Tail", SoulBoneInfoObject.getSoulBoneName(SoulBoneName.All, SoulBonePosition.tail));
			Assert.Equal(5340, SoulBoneInfoObject.getLevelUpCost(3));
			Assert.Equal(5738, SoulBoneInfoObject.getSalePrice(3, 2));
			Assert.Equal("HP +10%", SoulBoneInfoObject.getSoulBoneBonusDescription(SoulBoneName.Velociraptor, 2));
			Assert.Equal("Heals the whole team when the battle starts", SoulBoneInfoObject.getSoulBoneBonusDescription(SoulBoneName.Velociraptor, 4));
			// A set level that has no bonus for that bone name gives an empty text.
			Assert.Equal(string.Empty, SoulBoneInfoObject.getSoulBoneBonusDescription(SoulBoneName.Carnotaurus, 2));
			Assert.Equal(">+48", SoulBoneInfoObject.getEnhanceAbilityValueDes(bone));
		}
	}

	[Fact]
	public void aBoneWithSubEffectsWritesThemBack()
	{
		var bone = new SoulBoneInfoObject(JsonMapper.ToObject("{\"id\":3,\"slot\":1,\"classId\":4,\"star\":1,\"level\":2,\"mainEffect\":{\"type\":2,\"value\":30},\"subEffectList\":[{\"type\":6,\"value\":0.05},{\"type\":7,\"value\":0.2}]}"));
		// Writing the bone with ToObject and parsing it again keeps the main effect and both sub
		// effects, in order.
		var again = new SoulBoneInfoObject(bone.ToObject());
		Assert.Equal(3, again.abilities.Count);
		Assert.Equal(SoulBoneType.critivalHitDamage, again.abilities[2].type);
		// With only a main effect in the JSON, the bone has exactly one ability.
		Assert.Single(new SoulBoneInfoObject(JsonMapper.ToObject("{\"mainEffect\":{\"type\":0,\"value\":1}}")).abilities);
	}
}
