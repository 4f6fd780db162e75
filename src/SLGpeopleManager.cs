using UnityEngine;

/// <summary>
/// The village's walking villagers and backpackers; none walk yet, so the space they keep to and
/// the backdoor they start from change nothing.
/// </summary>
public class SLGpeopleManager : MonoBehaviour
{
	private TribalManager tribalManager;

	public void initialize(TribalManager tribalManager)
	{
		this.tribalManager = tribalManager;
	}

	public void expandSpace()
	{
	}

	public void resetBackpackerPosition()
	{
	}
}
