/*
 * Holds one soldier's type, attack type, buffs and skill id lists. It can be built directly or
 * from JSON, and written back as a JSON string.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class SoldierInfoObject {

	public int type, attackType;
	public float hpBuff, attackBuff;
	public int[] activeSkills, passiveSkills;

	public SoldierInfoObject() {
		init (0,0, 0f, 0f, new int[0], new int[0]);
	}

	public SoldierInfoObject(int type, int attackType, float hpBuff, float attackBuff, int[] activeSkills, int[] passiveSkills) {
		init(type, attackType, hpBuff, attackBuff, activeSkills, passiveSkills);
	}

	public SoldierInfoObject(JsonData json) {
		// The JSON key id feeds type and the key type feeds attackType, the same mapping
		// ToJsonString writes, so a round trip keeps the values. Missing numbers read as -1 and
		// missing skill lists read as empty arrays.
		init(JsonToValue.Int(json, "id", -1), JsonToValue.Int(json, "type", -1), JsonToValue.Float(json, "hpBuff", -1), JsonToValue.Float(json, "atkBuff", -1), JsonToValue.IntArray(json, "activeSkills", new int[0]), JsonToValue.IntArray(json, "passiveSkills", new int[0]));

	}

	private void init(int type, int attackType, float hpBuff, float attackBuff, int[] activeSkills, int[] passiveSkills) {
		this.type = type;
		this.attackType = attackType;
		this.hpBuff = hpBuff;
		this.attackBuff = attackBuff;
		// The arrays are stored as given, so the caller and this object share them.
		this.activeSkills = activeSkills;
		this.passiveSkills = passiveSkills;
	}

	public string ToJsonString() {
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("id", type);
		dict.Add("type", attackType);
		dict.Add("hpBuff", hpBuff);
		dict.Add("atkBuff", attackBuff);
		dict.Add("activeSkills", activeSkills);
		dict.Add("passiveSkills", passiveSkills);
		
		
		return JsonMapper.ToJson(dict);
	}
}
