// Stand-in for Component, Behaviour and MonoBehaviour: the lifecycle messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy) are sent by PlayerLoop, and coroutines run there.
using System;
using System.Collections;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal bool awakened, started;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		// A message that no component receives is never an error here.
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value); }

		internal void resetLifecycle()
		{
			awakened = false;
			started = false;
		}

		internal bool isLive { get { return !destroyed && !gameObject.destroyed && gameObject.activeInHierarchy && (!(this is Behaviour b) || b.enabled); } }

		internal void wake()
		{
			if (destroyed)
				return;
			if (!awakened) {
				awakened = true;
				if (this is MonoBehaviour mb) {
					PlayerLoop.register(mb);
					PlayerLoop.call(mb, "Awake");
				}
			}
			if (this is MonoBehaviour m && m.enabled)
				PlayerLoop.call(m, "OnEnable");
		}

		internal void sleep()
		{
			if (awakened && this is MonoBehaviour mb && mb.enabled) {
				PlayerLoop.call(mb, "OnDisable");
				PlayerLoop.stopCoroutines(mb);
			}
		}

		internal void destroyComponent(bool wasActive)
		{
			if (destroyed)
				return;
			if (wasActive)
				sleep();
			if (awakened && this is MonoBehaviour mb)
				PlayerLoop.call(mb, "OnDestroy");
			destroyed = true;
			gameObject.components.Remove(this);
		}

		internal override void destroyNow()
		{
			// Destroying a Transform destroys its whole object here, while Unity refuses and logs
			// an error.
			if (this is Transform)
				gameObject.destroyNow();
			else
				destroyComponent(gameObject.activeInHierarchy);
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled {
			get { return enabledValue; }
			set {
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (awakened && gameObject.activeInHierarchy && this is MonoBehaviour mb) {
					if (value) {
						PlayerLoop.call(mb, "OnEnable");
					} else {
						PlayerLoop.call(mb, "OnDisable");
					}
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.startCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var routine = (IEnumerator)PlayerLoop.call(this, methodName, value);
			return PlayerLoop.startCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine) { PlayerLoop.stopCoroutine(this, c => c.root == routine); }

		public void StopCoroutine(Coroutine routine) { PlayerLoop.stopCoroutine(this, c => c == routine); }

		public void StopCoroutine(string methodName) { PlayerLoop.stopCoroutine(this, c => c.methodName == methodName); }
	}
}
