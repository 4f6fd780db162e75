using UnityEngine;

/// <summary>
/// A walking villager's behaviour and speech.
/// </summary>
public class SLGpeople : MonoBehaviour
{
	public AIController aiCtrl;
	public SLGtalker slgTalker;
}
