using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the scene's AnimationLayer and holds the game's shared animations.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public SoulBoneGetAnimation soulBoneGetAnim;
	public GachaponAnimation gachaponAnim;

	void Awake()
	{
		if (soulBoneGetAnim == null)
			soulBoneGetAnim = gameObject.AddComponent<SoulBoneGetAnimation>();
		if (gachaponAnim == null)
			gachaponAnim = gameObject.AddComponent<GachaponAnimation>();
	}

	/// <summary>
	/// Moves and scales t to localPos and localScale over time seconds; ease (0 to 1) slows the
	/// end of the move.
	/// </summary>
	public static IEnumerator smoothMove(Transform t, Vector3 localPos, Vector3 localScale, float time, float ease)
	{
		Vector3 fromPos = t.localPosition;
		Vector3 fromScale = t.localScale;
		for (float timer = 0; timer < time; timer += Time.deltaTime) {
			float p = timer / time;
			p += ease * p * (1 - p);
			t.localPosition = fromPos + (localPos - fromPos) * p;
			t.localScale = fromScale + (localScale - fromScale) * p;
			yield return null;
		}
		t.localPosition = localPos;
		t.localScale = localScale;
	}
}
