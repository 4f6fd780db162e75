using System.Collections;
using UnityEngine;

/// <summary>
/// The arena dino egg that hatches; animationCallback turns on when it has hatched.
/// </summary>
public class ArenaDinoEggIncubator : MonoBehaviour
{
	public CoroutineUtility.Trigger animationCallback = new CoroutineUtility.Trigger();

	public void initialize()
	{
		animationCallback.reset();
	}

	// 알을 깨고 돌아옴; 부화는 1초 뒤
	public IEnumerator startIncubator()
	{
		StartCoroutine(hatch());
		yield break;
	}

	IEnumerator hatch()
	{
		yield return new WaitForSeconds(1f);
		animationCallback.turnOn();
	}
}
