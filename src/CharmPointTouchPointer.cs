using UnityEngine;

/// <summary>
/// The battle's pointer for the pickups: whether the screen is touched.
/// </summary>
public class CharmPointTouchPointer
{
	public bool getIsTouching()
	{
		return Input.GetMouseButton(0);
	}
}
