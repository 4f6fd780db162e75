/*
 * Holds the on/off choices for background music and sound effects, with value equality and JSON
 * round-tripping under the keys bgm and sfx. Both default to on.
 */
using System;
using UnityEngine;
using LitJson;

[System.Serializable]
public class SettingsInfoObject {

	public bool bgm, sfx;

	public SettingsInfoObject():this(true, true) {
	}

	public SettingsInfoObject(bool bgm, bool sfx) {
		init(bgm, sfx);
	}

	public SettingsInfoObject(SettingsInfoObject other) {
		init(other.bgm, other.sfx);
	}

	/// <summary>
	/// Keys missing from the JSON read as true, which matches the parameterless default.
	/// </summary>
	public SettingsInfoObject(JsonData json) {
		init(JsonToValue.Bool(json, "bgm", true), JsonToValue.Bool(json, "sfx", true));
	}

	private void init(bool bgm, bool sfx) {
		this.bgm = bgm;
		this.sfx = sfx;
	}

	public JsonData ToJson() {
		return new JsonData () {
			["bgm"] = new JsonData(this.bgm),
			["sfx"] = new JsonData(this.sfx)
		};
	}

	public override bool Equals (object obj) {
		if((object)this == null && obj == null) {
			return true;
		} else if((object)this == null) {
			return false;
		} else if(obj == null) {
			return false;
		}

		return bgm == (obj as SettingsInfoObject).bgm
			&& sfx == (obj as SettingsInfoObject).sfx;
	}
	
	public override int GetHashCode () {
		// Bool hashes are 1 or 0, so shifting sfx keeps the four combinations distinct: on/off
		// gives 1, off/on gives 2, and both on gives 3.
		return bgm.GetHashCode () ^ (sfx.GetHashCode () << 1);
	}

	public static bool operator == (SettingsInfoObject a, SettingsInfoObject b) {
		// Handles a null left side before Equals is called on it.
		if((object)a == null) {
			return (object)b == null;
		}
		return a.Equals(b);
	}

	public static bool operator != (SettingsInfoObject a, SettingsInfoObject b) {
		return !(a == b);
	}

	public override string ToString () {
		return string.Format ("[SettingsInfoObject] BGM = {0}, SFX = {1}", bgm ? "On" : "Off", sfx ? "On" : "Off");
	}
}
