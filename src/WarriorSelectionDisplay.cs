using UnityEngine;

/// <summary>
/// A villager's card in the warrior selection.
/// </summary>
public class WarriorSelectionDisplay : MonoBehaviour
{
	public PeopleInfoDisplay peopleInfo;
}
