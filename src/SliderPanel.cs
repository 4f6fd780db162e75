using UnityEngine;

/// <summary>
/// A panel that slides open; the village's starts open.
/// </summary>
public class SliderPanel : MonoBehaviour
{
	public bool isMenuOpen = true;
}
