// Stand-in for UnityEngine.Object: names, Unity's null semantics for destroyed objects,
// Destroy (now or after a delay) and Instantiate, which clones a hierarchy as "X(Clone)".
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null)
				return;
			PlayerLoop.destroyLater(obj, t);
		}

		internal virtual void destroyNow() { destroyed = true; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			T clone = Instantiate(original);
			GameObject go = clone is Component c ? c.gameObject : clone as GameObject;
			if (go != null)
				go.transform.SetParent(parent, false);
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = Instantiate(original);
			GameObject go = clone is Component c ? c.gameObject : clone as GameObject;
			// Only the position is applied, and the rotation argument is ignored, whereas Unity
			// also sets the clone's rotation.
			if (go != null)
				go.transform.position = position;
			return clone;
		}

		public static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
			if (source == null)
				return original.MemberwiseClone() as Object;
			var map = new Dictionary<Object, Object>();
			GameObject copy = cloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Object made in map.Values)
				if (made is Component c)
					remapFields(c, map);
			copy.activate();
			return map[original];
		}

		static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.placeholder, false, false);
			copy.activeSelfValue = source.activeSelf;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				// MemberwiseClone copies every field, including private ones that are not
				// serialized, whereas Unity copies only serialized fields into a clone.
				var cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				cc.resetLifecycle();
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform)
				cloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void remapFields(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Only fields whose type is itself an Object are remapped into the clone, so
					// arrays and lists of references still point at the source hierarchy, unlike
					// Unity, which remaps those too.
					if (!typeof(Object).IsAssignableFrom(f.FieldType))
						continue;
					var value = f.GetValue(c) as Object;
					if (!ReferenceEquals(value, null) && map.TryGetValue(value, out Object mapped))
						f.SetValue(c, mapped);
				}
			}
		}
	}
}
