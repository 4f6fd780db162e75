using UnityEngine;

/// <summary>
/// Plays the game's sound effects where an object stands.
/// </summary>
public static class SFXspeaker
{
	public static void play(GameObject source, string clip, float volume)
	{
		AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/" + clip), source.transform.position, volume);
	}
}
