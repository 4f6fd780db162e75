using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the soul bones just got, each with its name, at a position for a while.
/// </summary>
public class SoulBoneGetAnimation : MonoBehaviour
{
	public float showTime = 1.5f;

	public IEnumerator play(SoulBoneInfoObject[] soulBones, bool waitForEnd, Vector3 position)
	{
		GameObject shown = new GameObject("SoulBoneGet");
		shown.transform.position = position;
		for (int i = 0; i < soulBones.Length; i++) {
			GameObject bone = new GameObject("SoulBone" + i);
			bone.transform.SetParent(shown.transform, false);
			bone.transform.localPosition = new Vector3(i * 1.5f, 0f, 0f);
			bone.AddComponent<TextMesh>().text = soulBones[i].getThisSoulBoneName();
		}
		if (waitForEnd)
			yield return new WaitForSeconds(showTime);
		Destroy(shown, waitForEnd ? 0f : showTime);
	}
}
