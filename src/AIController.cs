using UnityEngine;

/// <summary>
/// Runs a walking villager's current behaviour, by name.
/// </summary>
public class AIController : MonoBehaviour
{
	private object current;
	public string currentName { get; private set; }

	public void setAI(string name, float delay = -1f)
	{
		currentName = name;
		current = name == "AIenterTribe" ? new AIenterTribe() : null;
	}

	public object getCurrentAI()
	{
		return current;
	}
}
