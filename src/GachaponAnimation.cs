using System.Collections;
using UnityEngine;

/// <summary>
/// The gachapon's animations: a new dino's highlight reel.
/// </summary>
public class GachaponAnimation : MonoBehaviour
{
	public IEnumerator dinoHighlightReel(int staticId, Vector3 position, bool isNew)
	{
		Transform reel = new GameObject("DinoHighlightReel" + staticId).transform;
		reel.position = position;
		yield return new WaitForSeconds(1f);
		Destroy(reel.gameObject);
	}
}
