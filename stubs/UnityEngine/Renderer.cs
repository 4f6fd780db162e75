// Stand-in for the renderers and TextMesh: they hold what would be drawn and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		// No art to measure: a point at the object.
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color = new Color(1, 1, 1);
	}

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1);

		public static void Label(Rect position, string text) { }
	}

	public class PropertyAttribute : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SerializeField : System.Attribute { }
}
