// Stand-in for cocosUtils, the cocos2d-style actions the game runs on objects: an action moves
// its object each frame (set a position, a bezier move with ease-out, a delay, in sequence,
// repeated forever) until it is stopped by its tag.
using System.Collections.Generic;
using UnityEngine;

namespace cocosUtils
{
	public enum CCCoordinate { World, Local }

	public struct ccBezierConfig
	{
		public Vector3 controlPoint_1;
		public Vector3 controlPoint_2;
		public Vector3 endPoint;
	}

	public abstract class CCActionInterval
	{
		public int tag;
		public float duration;

		// 경과 시간 t(0~duration)의 모습으로
		public abstract void update(float t);
		public virtual void start() { }
	}

	public class CCSetPosition : CCActionInterval
	{
		GameObject go; Vector3 position;
		public static CCSetPosition Create(GameObject go, Vector3 position, CCCoordinate coordinate) { return new CCSetPosition { go = go, position = position }; }
		public override void update(float t) { go.transform.position = position; }
	}

	public class CCDelayTime : CCActionInterval
	{
		public static CCDelayTime Create(float duration) { return new CCDelayTime { duration = duration }; }
		public override void update(float t) { }
	}

	public class CCBezierTo : CCActionInterval
	{
		GameObject go; ccBezierConfig config; Vector3 from;
		public static CCBezierTo Create(GameObject go, float duration, ccBezierConfig config, CCCoordinate coordinate) { return new CCBezierTo { go = go, duration = duration, config = config }; }
		public override void start() { from = go.transform.position; }
		public override void update(float t)
		{
			float p = duration > 0 ? t / duration : 1f, q = 1 - p;
			go.transform.position = from * (q * q * q) + config.controlPoint_1 * (3 * q * q * p) + config.controlPoint_2 * (3 * q * p * p) + config.endPoint * (p * p * p);
		}
	}

	public class CCEaseOut : CCActionInterval
	{
		CCActionInterval inner; float rate;
		public static CCEaseOut Create(CCActionInterval inner, float rate) { return new CCEaseOut { inner = inner, rate = rate, duration = inner.duration }; }
		public override void start() { inner.start(); }
		public override void update(float t) { inner.update(duration * Mathf.Pow(duration > 0 ? t / duration : 1f, 1f / rate)); }
	}

	public class CCSequence : CCActionInterval
	{
		CCActionInterval[] actions; int current = -1;
		public static CCSequence Create(params CCActionInterval[] actions)
		{
			float total = 0;
			foreach (CCActionInterval a in actions)
				total += a.duration;
			return new CCSequence { actions = actions, duration = total };
		}
		public override void start() { current = -1; }
		public override void update(float t)
		{
			float begin = 0;
			for (int i = 0; i < actions.Length; i++) {
				if (t >= begin || i == 0) {
					if (i > current) {
						if (current >= 0)
							actions[current].update(actions[current].duration);
						current = i;
						actions[i].start();
					}
				}
				begin += actions[i].duration;
			}
			float offset = 0;
			for (int i = 0; i < current; i++)
				offset += actions[i].duration;
			actions[current].update(Mathf.Min(t - offset, actions[current].duration));
		}
	}

	public class CCRepeatForever : CCActionInterval
	{
		CCActionInterval inner;
		public static CCRepeatForever Create(CCActionInterval inner) { return new CCRepeatForever { inner = inner, duration = float.MaxValue }; }
		public override void start() { inner.start(); }
		public override void update(float t)
		{
			float period = Mathf.Max(inner.duration, 0.0001f);
			float local = t % period;
			if (t >= period && local < Time.deltaTime)
				inner.start();
			inner.update(local);
		}
	}

	public static class CocosAction
	{
		class Runner : MonoBehaviour
		{
			public List<KeyValuePair<CCActionInterval, float>> running = new List<KeyValuePair<CCActionInterval, float>>();

			void Update()
			{
				for (int i = 0; i < running.Count; i++) {
					float t = running[i].Value + Time.deltaTime;
					running[i].Key.update(t);
					running[i] = new KeyValuePair<CCActionInterval, float>(running[i].Key, t);
				}
			}
		}

		public static void RunAction(GameObject target, CCActionInterval action)
		{
			Runner runner = target.GetComponent<Runner>() ?? target.AddComponent<Runner>();
			action.start();
			action.update(0);
			runner.running.Add(new KeyValuePair<CCActionInterval, float>(action, 0));
		}

		public static void StopActionByTag(GameObject target, int tag)
		{
			Runner runner = target.GetComponent<Runner>();
			if (runner != null)
				runner.running.RemoveAll(x => x.Key.tag == tag);
		}
	}
}
