// Stand-in for UnityEngine.Animator and AudioSource: an animator keeps its parameters and plays
// nothing; there is no audio device, so a clip played at a point is not heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public static int StringToHash(string name) { return name.GetHashCode(); }

		public void SetBool(int id, bool value) { bools[id] = value; }
	}

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
