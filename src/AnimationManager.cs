using UnityEngine;

/// <summary>
/// Sits on the scene's AnimationLayer and holds the game's shared animations.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public SoulBoneGetAnimation soulBoneGetAnim;

	void Awake()
	{
		if (soulBoneGetAnim == null)
			soulBoneGetAnim = gameObject.AddComponent<SoulBoneGetAnimation>();
	}
}
