// Stand-in for the 2D colliders and bodies: each collider answers point tests from its box bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		public virtual Bounds bounds { get { return new Bounds(transform.position + Vector3.Scale(transform.lossyScale, offset), Vector3.zero); } }

		public bool OverlapPoint(Vector2 point) { return bounds.Contains(point); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(s, offset), new Vector3(size.x * s.x, size.y * s.y, 0));
			}
		}
	}

	// Nothing is simulated: a body keeps the gravity scale and velocity that the game sets.
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public Vector2 velocity;
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			var hits = new List<Collider2D>();
			foreach (GameObject root in PlayerLoop.rootObjects())
				foreach (Collider2D c in root.GetComponentsInChildren<Collider2D>())
					if (c.enabled && c.OverlapPoint(point))
						hits.Add(c);
			return hits.ToArray();
		}
	}
}
