/*
 * Builds a villager card from the UI/PeopleInfoDisplay prefab. Create fills the two simple-version
 * listeners by child path, and the other listeners come from the prefab. The show, hide and enable
 * methods switch the game objects behind those listeners.
 */
using System;
using UnityEngine;

/// <summary>
/// A villager's card, simple or complete, with its buttons' listeners.
/// </summary>
public class PeopleInfoDisplay : UIIcon
{
	public enum Type { Simple, Complete }
	public enum DataType { People, Empty }

	/// <summary>
	/// NonSerialized, so these are not filled from the prefab; Create finds them on each new
	/// instance.
	/// </summary>
	[NonSerialized] public UIEventListener simpleVillagerEventListener;
	[NonSerialized] public UIEventListener simpleAddStaminaBtnEventListener;
	public UIEventListener completeAddStaminaBtnEventListener;
	public UIEventListener equipBtnEventListener;
	public UIEventListener completeProfessionIconEventListener;
	public UIEventListener simpleProfessionIconEventListener;
	public UIEventListener simpleCostTapUnlockEventListener;
	public UIEventListener simpleDirectTapUnlockEventListener;
	public UIEventListener completeCostTapUnlockEventListener;
	public UIEventListener completeDirectTapUnlockEventListener;
	public UIEventListener functionBtnEventListener;
	public TextMeshEx functionBtnText;

	private People people;
	private Type type;
	private DataType dataType;

	public static PeopleInfoDisplay Create(Transform parent, Type type, DataType dataType)
	{
		PeopleInfoDisplay display = Instantiate(Resources.Load<PeopleInfoDisplay>("UI/PeopleInfoDisplay"), parent);
		display.type = type;
		display.dataType = dataType;
		// These paths must exist in the prefab; otherwise Find returns null and reading gameObject
		// throws.
		display.simpleVillagerEventListener = UIEventListener.get(display.transform.Find("SimpleVersion/Normal/Villager").gameObject);
		display.simpleAddStaminaBtnEventListener = UIEventListener.get(display.transform.Find("SimpleVersion/Normal/AddStaminaBtn").gameObject);
		return display;
	}

	/// <summary>
	/// The card keeps the villager given here and hands the same reference back from getPeople.
	/// </summary>
	public void setPeople(People people) { this.people = people; }
	public People getPeople() { return people; }
	public void hideVillager() { simpleVillagerEventListener.gameObject.SetActive(false); }
	public void showVillager() { simpleVillagerEventListener.gameObject.SetActive(true); }
	public void setFunctionBtnEnabled(bool enabled) { functionBtnEventListener.gameObject.SetActive(enabled); }
	public void setFunctionBtnText(string text) { functionBtnText.setText(text); }
	/// <summary>
	/// Switches only the simple version's stamina button; the complete version's listener is left
	/// as it is.
	/// </summary>
	public void setAddStaminaBtnEnabled(bool enabled) { simpleAddStaminaBtnEventListener.gameObject.SetActive(enabled); }
	public Type getType() { return type; }
	public void setType(Type type) { this.type = type; }
	public DataType getDataType() { return dataType; }
	public void setDataType(DataType dataType) { this.dataType = dataType; }
	public float getDisplayWidth() { return width; }
	public void setUnlockInfo(int unlockLevel, int haveWood, int needWood, int haveStone, int needStone, int needSoulgem) { }
}
