using UnityEngine;

/// <summary>
/// A piece of UI with a size, in world units.
/// </summary>
public class UIComponent : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;
}
