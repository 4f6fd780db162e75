// Stand-in for UnityEngine.Camera and Screen: an orthographic camera that maps world to screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>
		/// Any enabled camera on an active object is returned here, unlike Unity, which takes only
		/// a camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject root in PlayerLoop.rootObjects())
					foreach (Camera c in root.GetComponentsInChildren<Camera>())
						if (c.enabled)
							return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			float scale = Screen.height / (2 * orthographicSize);
			return new Vector3(Screen.width / 2f + d.x * scale, Screen.height / 2f + d.y * scale, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float scale = Screen.height / (2 * orthographicSize);
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - Screen.width / 2f) / scale, p.y + (screen.y - Screen.height / 2f) / scale, p.z + screen.z);
		}
	}
}
