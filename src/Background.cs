using UnityEngine;

/// <summary>
/// A village's background; the tribe's bounds tell how far its layers reach.
/// </summary>
public class Background : MonoBehaviour
{
	public float tribeLeftBound;
	public float tribeRightBound;

	public bool withWater { get; private set; }
	public float parallax { get; private set; }
	public float scale { get; private set; }

	public void initialize(bool withWater, float parallax, float scale)
	{
		this.withWater = withWater;
		this.parallax = parallax;
		this.scale = scale;
	}
}
