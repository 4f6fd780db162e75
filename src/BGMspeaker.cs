using UnityEngine;

/// <summary>
/// The background music, on the camera.
/// </summary>
public class BGMspeaker : MonoBehaviour
{
	public bool playing = true;

	public void stop()
	{
		playing = false;
	}
}
