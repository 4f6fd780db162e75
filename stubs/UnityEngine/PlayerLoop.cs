// Stand-in for the engine's player loop, stepped by the host and the tests with a fixed delta:
// Start for new components, Update, coroutines, LateUpdate, then delayed destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public static float fixedDelta = 1f / 30f;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Object>> destroys = new List<KeyValuePair<double, Object>>();
		static readonly List<Action> nextFrame = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void addRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void removeRoot(GameObject go) { roots.Remove(go); }
		internal static void register(MonoBehaviour mb) { behaviours.Add(mb); }
		internal static void later(Action action) { nextFrame.Add(action); }

		public static GameObject[] rootObjects() { return roots.ToArray(); }

		// Runs whole frames until the given time has passed.
		public static void run(float seconds)
		{
			double end = Time.timeValue + seconds - fixedDelta / 2;
			do {
				step();
			} while (Time.timeValue < end);
		}

		public static void step()
		{
			WWW.waitForNetwork(fixedDelta);
			// Every frame advances game time by the same fixedDelta, whereas Unity measures each
			// frame's real duration.
			Time.advance(fixedDelta);
			Action[] actions = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action a in actions)
				a();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.isLive) {
					mb.started = true;
					if (call(mb, "Start") is IEnumerator routine)
						startCoroutine(mb, routine, null);
				}
			// No FixedUpdate or OnGUI message is ever sent, unlike Unity, which calls both on
			// behaviours that define them.
			send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				advance(c);
			send("LateUpdate");
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].Key <= Time.timeValue) {
					Object o = destroys[i].Value;
					destroys.RemoveAt(i--);
					o.destroyNow();
				}
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void send(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isLive)
					call(mb, message);
		}

		// Sends OnApplicationQuit to every live behaviour.
		public static void quit() { send("OnApplicationQuit"); }

		// Destroys the whole scene and forgets all state: each test starts from an empty engine.
		public static void reset()
		{
			foreach (GameObject go in roots.ToArray())
				go.destroyNow();
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			nextFrame.Clear();
			Time.reset();
			Input.reset();
		}

		internal static void destroyLater(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<double, Object>(Time.timeValue + delay, obj));
		}

		internal static object call(MonoBehaviour mb, string name, object argument = null)
		{
			Type type = mb.GetType();
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out MethodInfo method)) {
				for (Type t = type; t != null && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1) {
							method = m;
							break;
						}
				methods[key] = method;
			}
			if (method == null)
				return null;
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { argument };
			try {
				return method.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine, methodName);
			coroutines.Add(c);
			advance(c);
			return c;
		}

		internal static void stopCoroutine(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && match(c)) {
					c.done = true;
					coroutines.Remove(c);
				}
		}

		internal static void stopCoroutines(MonoBehaviour owner) { stopCoroutine(owner, c => true); }

		// Runs a coroutine until it yields something that is not ready yet. A yielded IEnumerator
		// runs nested at once; a yielded Coroutine, WWW or WaitForSeconds is waited for.
		static void advance(Coroutine c)
		{
			while (!c.done) {
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					finish(c);
					return;
				}
				if (!c.ready())
					return;
				IEnumerator top = c.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					finish(c);
					return;
				}
				if (!moved) {
					c.stack.Pop();
					if (c.stack.Count == 0)
						finish(c);
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
					c.stack.Push(nested);
				else
					c.waitFor(yielded);
			}
		}

		static void finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}
	}
}
