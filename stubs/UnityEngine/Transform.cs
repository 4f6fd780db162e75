// Stand-in for UnityEngine.Transform: parents and children, Find by path, and positions that
// compose through the parents' positions and scales (rotation is kept but not applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		Transform parentValue;

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
			set { localPosition = parentValue == null ? value : Vector3.Unscale(value - parentValue.position, parentValue.lossyScale); }
		}

		/// <summary>
		/// This returns only the local rotation and ignores the parents' rotations, whereas Unity
		/// composes them into a world rotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			bool wasActive = gameObject.activeInHierarchy;
			detach();
			parentValue = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else if (!gameObject.isAsset)
				PlayerLoop.addRoot(gameObject);
			if (worldPositionStays)
				position = world;
			if (wasActive != gameObject.activeInHierarchy)
				gameObject.changedActive(!wasActive);
		}

		internal void detach()
		{
			if (parentValue != null)
				parentValue.children.Remove(this);
			else
				PlayerLoop.removeRoot(gameObject);
			parentValue = null;
		}

		public Transform Find(string path)
		{
			Transform found = findPath(path.Split('/'), 0, false);
			// On a placeholder, each missing path part is created as a new child, so a placeholder
			// never gives null here, unlike Unity, where Find returns null.
			if (found == null && gameObject.placeholder) {
				Transform t = this;
				foreach (string part in path.Split('/'))
					t = t.findPath(new[] { part }, 0, false) ?? t.makeChild(part);
				return t;
			}
			return found;
		}

		Transform makeChild(string childName)
		{
			var child = new GameObject(childName, true, gameObject.isAsset, false);
			child.transform.SetParent(this, false);
			child.activate();
			return child.transform;
		}

		internal Transform findPath(string[] path, int index, bool activeOnly)
		{
			if (index == path.Length)
				return this;
			foreach (Transform child in children)
				if (child.name == path[index] && (!activeOnly || child.gameObject.activeSelf)) {
					Transform found = child.findPath(path, index + 1, activeOnly);
					if (found != null)
						return found;
				}
			return null;
		}
	}
}
