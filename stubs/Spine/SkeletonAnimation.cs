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
		public float delay;
		internal TrackEntry next;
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

		// Queues an animation after the track's last one; with no clip lengths here, it follows
		// once the one before has played for its delay.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
				return SetAnimation(trackIndex, animationName, loop);
			while (last.next != null)
				last = last.next;
			last.next = new TrackEntry { animationName = animationName, loop = loop, delay = delay };
			return last.next;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}

		public void Update(float delta)
		{
			foreach (int track in new System.Collections.Generic.List<int>(tracks.Keys)) {
				TrackEntry entry = tracks[track];
				entry.time += delta;
				if (entry.next != null && entry.time >= entry.next.delay)
					tracks[track] = entry.next;
			}
		}
	}
}
