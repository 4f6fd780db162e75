/*
 * Holds a soldier definition's id, attack type, hp and dps multipliers and skill id lists. It can
 * be read from JSON and written back to a JSON string.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class SoldierStaticInfoObject {

	public int id, attackType;
	public float hpMultiplier, dpsMultiplier;
	public int[] activeSkills, passiveSkills;

	/// <summary>
	/// Leaves every field at its default: zeros and null skill arrays, unlike the empty arrays the
	/// JSON constructor gives.
	/// </summary>
	public SoldierStaticInfoObject() {
	}

	public SoldierStaticInfoObject(int id, int attackType, float hpMultiplier, float dpsMultiplier, int[] activeSkills, int[] passiveSkills) {
		init(id, attackType, hpMultiplier, dpsMultiplier, activeSkills, passiveSkills);
	}

	public SoldierStaticInfoObject(JsonData json) {
		// Missing multipliers read as 1 and a missing id or type reads as -1. The key type fills
		// attackType, matching how ToJsonString writes it back.
		init(JsonToValue.Int(json, "id", -1), JsonToValue.Int(json, "type", -1), JsonToValue.Float(json, "hpMultiplier", 1), JsonToValue.Float(json, "dpsMultiplier", 1), JsonToValue.IntArray(json, "activeSkills", new int[0]), JsonToValue.IntArray(json, "passiveSkills", new int[0]));
	}
	
	private void init(int id, int attackType, float hpMultiplier, float dpsMultiplier, int[] activeSkills, int[] passiveSkills) {
		this.id = id;
		this.attackType = attackType;
		this.hpMultiplier = hpMultiplier;
		this.dpsMultiplier = dpsMultiplier;
		// The skill arrays are kept by reference, not copied.
		this.activeSkills = activeSkills;
		this.passiveSkills = passiveSkills;
	}

	public string ToJsonString()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("id", id);
		dict.Add("type", attackType);
		dict.Add("hpMultiplier", hpMultiplier);
		dict.Add("dpsMultiplier", dpsMultiplier);
		dict.Add("activeSkills", activeSkills);
		dict.Add("passiveSkills", passiveSkills);
		
		return JsonMapper.ToJson(dict);
	}

}
