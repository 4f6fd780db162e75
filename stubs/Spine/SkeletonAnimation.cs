// Stand-in for Spine's runtime: a skeleton animation that keeps its animation state and draws
// nothing. The engine ticks it each frame; Update(float) ticks it by hand.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public Spine.AnimationState state = new Spine.AnimationState();

	public virtual void Update() { Update(Time.deltaTime); }

	public virtual void Update(float deltaTime) { state.Update(deltaTime); }
}

namespace Spine
{
	public class TrackEntry
	{
		public string animationName;
		public bool loop;
		public float time;
	}

	public class AnimationState
	{
		readonly System.Collections.Generic.Dictionary<int, TrackEntry> tracks = new System.Collections.Generic.Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { animationName = animationName, loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}

		public void Update(float delta)
		{
			foreach (TrackEntry entry in tracks.Values)
				entry.time += delta;
		}
	}
}
