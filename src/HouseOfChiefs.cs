using UnityEngine;

/// <summary>
/// The chief's house in the middle of the village.
/// </summary>
public class HouseOfChiefs : MonoBehaviour
{
	protected TribalManager tribalManager;

	public virtual void initialize(TribalManager tribalManager)
	{
		this.tribalManager = tribalManager;
	}
}
