using UnityEngine;

/// <summary>
/// A number shown where something changed, gone after its life time.
/// </summary>
public class PVPFloatTextController : MonoBehaviour
{
	public const float defaultLifeTime = 1f;

	public void init(int number, bool withSign, bool asPercent, float lifeTime)
	{
		GetComponent<TextMeshEx>().setText((withSign && number > 0 ? "+" : string.Empty) + number + (asPercent ? "%" : string.Empty));
		Destroy(gameObject, lifeTime > 0 ? lifeTime : defaultLifeTime);
	}
}
