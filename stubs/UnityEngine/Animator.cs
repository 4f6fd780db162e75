// Stand-in for UnityEngine.Animator and AudioSource: an animator keeps its parameters, and a
// state played runs for one second of normalized time; there is no audio device, so a clip
// played at a point is not heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public static int StringToHash(string name) { return name.GetHashCode(); }

		public void SetBool(int id, bool value) { bools[id] = value; }

		float startTime;

		public void Play(string stateName, int layer, float normalizedTime) { startTime = Time.time - normalizedTime; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = Time.time - startTime }; }
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
