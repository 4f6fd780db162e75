// Stand-in for UnityEngine.GameObject: components, active flags, Find by name or path.
// A placeholder object (a prefab that has no art here) adds a component that GetComponent asks
// for (a box for a Collider2D), and creates a child that Find asks for.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool placeholder;
		internal bool isAsset;
		internal bool activeSelfValue = true;
		bool activated;

		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which raises an error for a tag that
		/// the project does not define.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, false, true) { }

		internal GameObject(string name, bool placeholder, bool isAsset, bool activateNow)
		{
			this.name = name;
			this.placeholder = placeholder;
			this.isAsset = isAsset;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (!isAsset)
				PlayerLoop.addRoot(this);
			activated = !activateNow;
			if (activateNow)
				activate();
		}

		// Brings the components of a new object (and its children) to life, as a scene load does.
		internal void activate()
		{
			activated = true;
			if (isAsset)
				return;
			foreach (Transform child in transform)
				child.gameObject.activate();
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					c.wake();
		}

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue || t.gameObject.destroyed)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			if (activated && wasActive != activeInHierarchy)
				changedActive(value);
		}

		internal void changedActive(bool active)
		{
			if (!activeSelfValue)
				return;
			foreach (Component c in components.ToArray())
				if (active)
					c.wake();
				else
					c.sleep();
			foreach (Transform child in transform)
				child.gameObject.changedActive(active);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (placeholder)
				fillSerializedFields(c);
			if (activated && !isAsset && activeInHierarchy)
				c.wake();
			return c;
		}

		// Null serialized references of a component on a placeholder become placeholder children (a
		// reference to the very script type of an ancestor's component is to that component, as a
		// part's reference to its owner is in a prefab); null arrays become empty, as in Unity.
		void fillSerializedFields(Component c)
		{
			if (depth() > 6)
				return;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsNotSerialized)
						continue;
					if (f.GetValue(c) != null)
						continue;
					if (f.FieldType.IsArray)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(GameObject))
						f.SetValue(c, transform.Find(f.Name).gameObject);
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
						f.SetValue(c, owner(f.FieldType) ?? transform.Find(f.Name).gameObject.GetComponent(f.FieldType));
				}
			}
		}

		Component owner(Type type)
		{
			if (!typeof(MonoBehaviour).IsAssignableFrom(type))
				return null;
			for (Transform t = transform.parent; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c.GetType() == type)
						return c;
			return null;
		}

		int depth()
		{
			int d = 0;
			for (Transform t = transform.parent; t != null; t = t.parent)
				d++;
			return d;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				return AddComponent(type == typeof(Collider2D) ? typeof(BoxCollider2D) : type);
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			collect(found, includeInactive);
			return found.ToArray();
		}

		void collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					found.Add(t);
			foreach (Transform child in transform)
				child.gameObject.collect(found, includeInactive);
		}

		/// <summary>
		/// A message that no component receives passes silently here, unlike Unity, whose default
		/// RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
					PlayerLoop.call(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject root in PlayerLoop.rootObjects()) {
				if (!root.activeSelf)
					continue;
				GameObject found = name.Contains("/") ? (root.name == path[0] ? root.transform.findPath(path, 1, true)?.gameObject : null) : root.findByName(name);
				if (found != null)
					return found;
			}
			return null;
		}

		GameObject findByName(string name)
		{
			if (!activeSelf)
				return null;
			if (this.name == name)
				return this;
			foreach (Transform child in transform) {
				GameObject found = child.gameObject.findByName(name);
				if (found != null)
					return found;
			}
			return null;
		}

		internal override void destroyNow()
		{
			if (destroyed)
				return;
			foreach (Transform child in transform)
				child.gameObject.destroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToArray())
				c.destroyComponent(wasActive);
			destroyed = true;
			transform.detach();
			PlayerLoop.removeRoot(this);
		}
	}
}
