/*
 * Holds one soul bone's ID, slot, name, star, level, ordered effect list and equip and lock flags,
 * and converts it to and from LitJson data. The JSON constructor puts "mainEffect" at abilities[0]
 * and appends "subEffectList" entries after it, and ToObject writes the same layout back, so index
 * 0 acts as the main effect. Instance helpers read abilities by index and format values by
 * SoulBoneType: flat types are floored, percent types are multiplied by 100 and floored, and
 * focusEnergy is kept fractional. Static helpers fetch localized text through
 * DatabaseManager.getRuntime(), load icon sprites from Resources, and compute level-up cost and
 * sale price.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

[Serializable]
public class SoulBoneInfoObject
{
	public int soulBoneID;
	public int slotID;
	/// <summary>
	/// Stored as an enum but read from and written to JSON as the integer "classId".
	/// </summary>
	public SoulBoneName name;		// 영혼의 화석에서 나악게 될 이름
	public int star;
	public int level;
	public List<SoulBoneEffectInfoObject> abilities = new List<SoulBoneEffectInfoObject>();
	public bool isEquipped;
	public bool isLocked;

	/// <summary>
	/// IDs start at -1 to mark an unset bone, and abilities keeps the empty list from its field
	/// initializer.
	/// </summary>
	public SoulBoneInfoObject()
	{
		this.soulBoneID = -1;
		this.slotID = -1;
		this.name = SoulBoneName.None;
		this.star = 0;
		this.level = 0;
		this.isEquipped = false;
		this.isLocked = false;
	}
	
	/// <summary>
	/// The given abilities list is stored by reference through init, so later changes to it by the
	/// caller show up here.
	/// </summary>
	public SoulBoneInfoObject(int soulBoneID, int slotID, int nameID, int star, int level, List<SoulBoneEffectInfoObject> abilities, bool isEquipped, bool isLocked)
	{
		init(soulBoneID, slotID, nameID, star, level, abilities, isEquipped, isLocked);
	}
	
	public SoulBoneInfoObject(JsonData json)
	{
		List<SoulBoneEffectInfoObject> effectList = new List<SoulBoneEffectInfoObject>();
		// The main effect is read before any sub effect so it lands at index 0, matching the order
		// ToObject expects.
		SoulBoneEffectInfoObject mainEffect = new SoulBoneEffectInfoObject(json["mainEffect"]);
		if(mainEffect != null)
			effectList.Add(mainEffect);
		
		// "subEffectList" is optional; when present its entries are appended in array order after
		// the main effect.
		if(json.Contains("subEffectList"))
		{
			for(int i = 0; i < json["subEffectList"].Count; i++)
			{
				SoulBoneEffectInfoObject subEffect = new SoulBoneEffectInfoObject(json["subEffectList"][i]);
				if(subEffect != null)
					effectList.Add(subEffect);
			}
		}
		
		// Each numeric key is read with -1 passed as the fallback and each flag with false, and
		// "classId" becomes the name through the cast in init.
		init(JsonToValue.Int(json, "id", -1),
		     JsonToValue.Int(json, "slot", -1),
		     JsonToValue.Int(json, "classId", -1),
		     JsonToValue.Int(json, "star", -1),
		     JsonToValue.Int(json, "level", -1),
		     effectList,
		     JsonToValue.Bool(json, "isEquipped", false),
		     JsonToValue.Bool(json, "isLocked", false));
	}
	
	private void init(int soulBoneID, int slotID, int nameID, int star, int level, List<SoulBoneEffectInfoObject> abilities, bool isEquipped, bool isLocked)
	{
		this.soulBoneID = soulBoneID;
		this.slotID = slotID;
		// The cast does not check the value, so an undefined number becomes an unnamed
		// SoulBoneName that falls to the default branches of the name and sprite helpers.
		this.name = (SoulBoneName)nameID;
		this.star = star;
		this.level = level;
		this.abilities = abilities;
		this.isEquipped = isEquipped;
		this.isLocked = isLocked;
	}
	
	public JsonData ToObject()
	{
		JsonData jsonData	= new JsonData();

		jsonData["id"]			= soulBoneID;
		jsonData["slot"]		= slotID;
		jsonData["classId"]		= (int)name;
		jsonData["star"]		= star;
		jsonData["level"]		= level;

		//abilities[0] : mainEffect
		// With no abilities, mainEffect is written as an empty JSON array rather than an effect
		// object.
		string emptyArrayJson = JsonMapper.ToJson(new List<int>());
		// Built by parsing a serialized empty list so the field is a JSON array that Add can
		// append to, and it is written even when there are no sub effects.
		jsonData["subEffectList"] = JsonMapper.ToObject(new JsonReader(emptyArrayJson));
		if(abilities.Count == 0)
		{
			jsonData["mainEffect"]	= JsonMapper.ToObject(new JsonReader(emptyArrayJson));
		}
		else
		{
			jsonData["mainEffect"]	= abilities[0].ToObject();
			// Every ability after index 0 becomes a sub effect; with three abilities, mainEffect
			// holds abilities[0] and subEffectList holds abilities[1] and abilities[2].
			for(int i = 1; i < abilities.Count; i++)
			{
				jsonData["subEffectList"].Add(abilities[i].ToObject());
			}
		}
		jsonData["isEquipped"]	= isEquipped;
		jsonData["isLocked"]	= isLocked;
		
		return jsonData;
	}

	/// <summary>
	/// Sums the raw values of every ability whose type matches; two percentATK entries of 0.05 and
	/// 0.1 give about 0.15, and no match gives 0.
	/// </summary>
	public float getAbilityFullValue(SoulBoneType type)
	{
		float value = 0;
		for(int i = 0; i < abilities.Count; i++)
		{
			if(type == abilities[i].type)
			{
				value += abilities[i].value;
			}			
		}
		return value;
	}

	/// <summary>
	/// An index at or past the end of the list returns 0 instead of throwing.
	/// </summary>
	public float getAbilityValue(int num)
	{
		if(num >= abilities.Count)
			return 0;
		else
			return abilities[num].value;
	}

	/// <summary>
	/// Integer form for display: flat types and focusEnergy are floored, percent types are scaled
	/// to whole percent (0.157 gives 15), and any other type gives 0.
	/// </summary>
	public int getAbilityValueInInt(int num)
	{
		if(num >= abilities.Count)
			return 0;
		else
		{
			float totalValue = getAbilityValue(num);
			int value;
			switch(abilities[num].type)
			{
				case SoulBoneType.stableATk:
				case SoulBoneType.stableDefend:
				case SoulBoneType.stableHP:
				{
					value = Mathf.FloorToInt(totalValue);
				}
				break;
				case SoulBoneType.percentATK:
				case SoulBoneType.percentDefend:
				case SoulBoneType.percentHP:
				case SoulBoneType.criticalHit:
				case SoulBoneType.critivalHitDamage:
				case SoulBoneType.cure:
				{
					value = Mathf.FloorToInt(totalValue * 100f);
				}
				break;
				case SoulBoneType.focusEnergy:
				{
					value = Mathf.FloorToInt(totalValue);
				}
				break;
				default:
				{
					value = 0;
				}
				break;
			}
			return value;
		}
	}

	/// <summary>
	/// String form that matches getAbilityValueInInt except that focusEnergy keeps its fraction
	/// (1.5 gives "1.5"); other types give "0", and an index past the end gives an empty string.
	/// </summary>
	public string getAbilityValueInString(int num)
	{
		if(num >= abilities.Count)
			return string.Empty;
		else
		{
			float totalValue = getAbilityValue(num);
			string value;
			switch(abilities[num].type)
			{
				case SoulBoneType.stableATk:
				case SoulBoneType.stableDefend:
				case SoulBoneType.stableHP:
				{
					value = Mathf.FloorToInt(totalValue).ToString() + "";
				}
				break;
				case SoulBoneType.percentATK:
				case SoulBoneType.percentDefend:
				case SoulBoneType.percentHP:
				case SoulBoneType.criticalHit:
				case SoulBoneType.critivalHitDamage:
				case SoulBoneType.cure:
				{
					value = Mathf.FloorToInt(totalValue * 100f).ToString() + "";
				}
				break;
				case SoulBoneType.focusEnergy:
				{
					value = totalValue.ToString() + "";
				}
				break;
				default:
				{
					value = "0";
				}
				break;
			}
			return value;
		}
	}

	/// <summary>
	/// Pairs the ability's type with its value at the same index and returns an empty string past
	/// the end.
	/// </summary>
	public string getAbilityValueDescription(int num)
	{
		if(num >= abilities.Count)
			return string.Empty;
		else
		{
			return getValueDescription(abilities[num].type, getAbilityValue(num));
		}
	}

	/// <summary>
	/// Adds sign and unit by type: stableHP 120.7 gives "+120", percentHP 0.25 gives "+25%",
	/// focusEnergy 1.5 gives "-1.5s", and any other type, including special, gives an empty string.
	/// </summary>
	public static string getValueDescription(SoulBoneType type, float num)
	{
		string ability = string.Empty;
		switch(type)
		{
		case SoulBoneType.stableATk:
		case SoulBoneType.stableDefend:
		case SoulBoneType.stableHP:
		{
			ability = "+" + Mathf.FloorToInt(num).ToString() + getAbilityUnit(type);
		}
		break;
		case SoulBoneType.percentATK:
		case SoulBoneType.percentDefend:
		case SoulBoneType.percentHP:
		case SoulBoneType.criticalHit:
		case SoulBoneType.critivalHitDamage:
		case SoulBoneType.cure:
		{
			ability = "+" + Mathf.FloorToInt(num*100f).ToString() + getAbilityUnit(type);		
		}
		break;
		case SoulBoneType.focusEnergy:
		{
			ability = "-" + num.ToString() + getAbilityUnit(type);
		}
		break;
		default:
			ability = string.Empty;
			break;
		}
		return ability;
	}

	/// <summary>
	/// The slot number is cast directly to SoulBonePosition to choose the position text.
	/// </summary>
	public string getThisSoulBoneName()
	{
		return getSoulBoneName(name, (SoulBonePosition)slotID);
	}

	/// <summary>
	/// The title and the position name are joined by "&lt;p&gt;", and either part is empty for a
	/// value the helpers do not list.
	/// </summary>
	public static string getSoulBoneName(SoulBoneName targetName, SoulBonePosition targetPsotion)
	{
		string soulBoneName = string.Empty;
		
		soulBoneName += getSoulBoneTitleName(targetName);
		soulBoneName += "<p>" + getPostionName(targetPsotion);
		return soulBoneName;
	}

	/// <summary>
	/// Each listed position looks up its localized title by its enum name, and any other position
	/// leaves the string empty.
	/// </summary>
	public static string getPostionName(SoulBonePosition targetPsotion)
	{
		DatabaseManager dm = DatabaseManager.getRuntime();
		string positionName = string.Empty;
		
		switch(targetPsotion)
		{
			case SoulBonePosition.skull:
			case SoulBonePosition.rightClaw:
			case SoulBonePosition.leftClaw:
			case SoulBonePosition.rightFemur:
			case SoulBonePosition.leftFemur:
			case SoulBonePosition.tail:
			{
				positionName = string.Format(dm.localeString("items", "soulBone", targetPsotion.ToString(), "title"));
			}
			break;
		}

		return positionName;
	}

	/// <summary>
	/// All uses a shared name entry instead of a per-name title, the listed names look up their own
	/// title by enum name, and None or any other value gives an empty string.
	/// </summary>
	public static string getSoulBoneTitleName(SoulBoneName targetName)
	{
		DatabaseManager dm = DatabaseManager.getRuntime();
		string soulName = string.Empty;

		switch(targetName)
		{
			case SoulBoneName.All:
			{
				soulName = string.Format(dm.localeString("items", "soulBone", "name"));
			}
			break;
			case SoulBoneName.Velociraptor:
			{
				soulName = string.Format(dm.localeString("items", "soulBone", SoulBoneName.Velociraptor.ToString(), "title"));
			}
			break;
			case SoulBoneName.Carnotaurus:
			case SoulBoneName.Dilophosaurus:
			case SoulBoneName.Plateosaurus:
			case SoulBoneName.Europasaurus:
			case SoulBoneName.Huayangosaurus:
			case SoulBoneName.Nanotyrannus:
			case SoulBoneName.Austroraptor:
			{
				soulName = string.Format(dm.localeString("items", "soulBone", targetName.ToString(), "title"));
			}
			break;
			default:
			{
				soulName = string.Empty;
			}
			break;
		}
		
		return soulName;
	}

	/// <summary>
	/// Every listed type uses its enum name as the dialog key, and special or any other type gives
	/// an empty string.
	/// </summary>
	public static string getAbilityDescription(SoulBoneType type)
	{
		DatabaseManager dm = DatabaseManager.getRuntime();
		string ability = string.Empty;
		switch(type)
		{
		case SoulBoneType.stableATk:
		case SoulBoneType.percentATK:
		case SoulBoneType.stableDefend:
		case SoulBoneType.percentDefend:
		case SoulBoneType.stableHP:
		case SoulBoneType.percentHP:
		case SoulBoneType.criticalHit:
		case SoulBoneType.critivalHitDamage:
		case SoulBoneType.cure:
		case SoulBoneType.focusEnergy:
		{
			ability = string.Format(dm.localeString("dialogs", "dinoList", type.ToString()));
		}
		break;
		default:
			ability = string.Empty;
			break;
		}
		return ability;
	}


	/// <summary>
	/// Returns one description per ability, in the same order as abilities.
	/// </summary>
	public List<string> getAbilitiesDescription()
	{
		List<string> descriptions = new List<string>();
		for(int i = 0; i < this.abilities.Count; i++)
			descriptions.Add(getAbilityDescription(this.abilities[i].type));
		
		return descriptions;
	}

	/// <summary>
	/// Takes the first bonus row whose name and count equal the arguments. A special effect whose
	/// truncated parameter is a key in abilitySettings shows that ability's localized description.
	/// Any other row shows the type description, a space and the formatted parameter, and no
	/// matching row gives an empty string.
	/// </summary>
	public static string getSoulBoneBonusDescription(SoulBoneName name, int num)
	{
		DatabaseManager dm = DatabaseManager.getRuntime();
		string result = string.Empty;
		SoulBoneBonusStaticInfo info = dm.soulBoneBonusStaticInfo.Find(x => x.name == name && x.count == num);
		if(info != null)
		{
			if(info.effectInfo.type == SoulBoneType.special && dm.abilitySettings.ContainsKey((int)info.effectInfo.parameter))
			{
				AbilityInfoObject ability = dm.abilitySettings[(int)info.effectInfo.parameter];
				result += string.Format(dm.localeString("abilities", ability.id, "desc"));
			}
			else
			{
				result += getAbilityDescription(info.effectInfo.type) + " ";
				result += getValueDescription(info.effectInfo.type, info.effectInfo.parameter);
			}
		}
		return result;
	}

	/// <summary>
	/// All and the listed names load an icon named after the enum value, and None or any other
	/// value loads the Random icon; the initial sprite is replaced on every branch.
	/// </summary>
	public static Sprite getSoulBoneSprite(SoulBoneName name)
	{
		Sprite sprite	= new Sprite();
		switch(name)
		{
			case SoulBoneName.All:
			{
				sprite = Resources.Load<Sprite>("UI/DinoDialog/Textures/SoulBoneIcon/SoulBone/All");
			}
			break;
			case SoulBoneName.Velociraptor:
			case SoulBoneName.Carnotaurus:
			case SoulBoneName.Dilophosaurus:
			case SoulBoneName.Plateosaurus:
			case SoulBoneName.Europasaurus:
			case SoulBoneName.Huayangosaurus:
			case SoulBoneName.Nanotyrannus:
			case SoulBoneName.Austroraptor:
			{
				sprite = Resources.Load<Sprite>("UI/DinoDialog/Textures/SoulBoneIcon/SoulBone/" + name.ToString());
			}
			break;
			default:
			{
				sprite = Resources.Load<Sprite>("UI/DinoDialog/Textures/SoulBoneIcon/SoulBone/Random");
			}
			break;
		}
		return sprite;
	}

	/// <summary>
	/// Triangular number of the level times 890, computed in int: level 3 gives 4*3=12, 12/2=6,
	/// 6*890=5340, and level 0 gives 0. (L+1)*L is even, so the division drops nothing for
	/// non-negative levels and CeilToInt gets a whole number.
	/// </summary>
	public static int getLevelUpCost(int currentLevel)
	{
		return Mathf.CeilToInt((currentLevel+1) * currentLevel / 2 * 890);
	}

	/// <summary>
	/// Star times 1000 plus 70% of the level-up cost, rounded up; level 1 and star 1 give 1000 plus
	/// 890*0.7, which is 1623.
	/// </summary>
	public static int getSalePrice(int currentLevel, int currentStar)
	{
		int levelUpCost = getLevelUpCost(currentLevel);
		return Mathf.CeilToInt(currentStar * 1000 + levelUpCost * 0.7f);
	}

	public static float getSoulBoneEffect(DinoDynamicInfoObject dinoInfo, TribalInfoObject tribalInfo, SoulBoneType type)
	{
		return 0;
	}

	/// <summary>
	/// Looks up the static row for the main ability's type and the same star at the next level, so
	/// the bone needs at least one ability; when no row matches, the overload returns an empty
	/// string.
	/// </summary>
	public static string getEnhanceAbilityValueDes(SoulBoneInfoObject data)
	{
		DatabaseManager dm = DatabaseManager.getRuntime();
		SoulBoneStaitcInfo ability = dm.soulBoneStaticInfo.Find(x => x.type == data.abilities[0].type && x.level == (data.level + 1) && x.star == data.star);
		return getEnhanceAbilityValueDes(ability);
	}

	/// <summary>
	/// Uses the same rules as getValueDescription with a leading "&gt;", so percentATK 0.3 gives
	/// "&gt;+30%", and a null row gives an empty string.
	/// </summary>
	public static string getEnhanceAbilityValueDes(SoulBoneStaitcInfo data)
	{
		string result = string.Empty;
		if(data != null)
		{
			switch(data.type)
			{
				case SoulBoneType.stableATk:
				case SoulBoneType.stableDefend:
				case SoulBoneType.stableHP:
				{
					result = ">+" + Mathf.FloorToInt(data.parameter).ToString() + getAbilityUnit(data.type);
				}
				break;
				case SoulBoneType.percentATK:
				case SoulBoneType.percentDefend:
				case SoulBoneType.percentHP:
				case SoulBoneType.criticalHit:
				case SoulBoneType.critivalHitDamage:
				case SoulBoneType.cure:
				{
					result = ">+" + Mathf.FloorToInt(data.parameter*100f).ToString() + getAbilityUnit(data.type);		
				}
				break;
				case SoulBoneType.focusEnergy:
				{
					result = ">-" + data.parameter.ToString() + getAbilityUnit(data.type);
				}
				break;
				default:
				result = string.Empty;
				break;
			}		
		}
		return result;
	}

	/// <summary>
	/// Percent types take "%", focusEnergy takes "s", and flat types and any other type take no
	/// unit.
	/// </summary>
	public static string getAbilityUnit(SoulBoneType type)
	{
		string result;
		switch(type)
		{
			case SoulBoneType.stableATk:
			case SoulBoneType.stableDefend:
			case SoulBoneType.stableHP:
			{
				result = string.Empty;
			}
			break;
			case SoulBoneType.percentATK:
			case SoulBoneType.percentDefend:
			case SoulBoneType.percentHP:
			case SoulBoneType.criticalHit:
			case SoulBoneType.critivalHitDamage:
			case SoulBoneType.cure:
			{
				result = "%";				
			}
			break;
			case SoulBoneType.focusEnergy:
			{
				result = "s";
			}
			break;
			default:
			{
				result = string.Empty;
			}
			break;
		}
		return result;
	}
}
