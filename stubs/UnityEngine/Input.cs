// Stand-in for UnityEngine.Input: the mouse position and buttons are set by the host or a test
// (press and release), and read by the game in the next frame.
namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly int[] downFrame = { -1, -1, -1 };
		static readonly int[] upFrame = { -1, -1, -1 };

		public static Vector3 mousePosition;
		public static int touchCount { get { return 0; } }

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return downFrame[button] == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return upFrame[button] == Time.frameCount; }

		// Stand-in only: moves the pointer and sets a button, seen from the next frame on.
		public static void setMouse(Vector3 position, bool pressed, int button = 0)
		{
			mousePosition = position;
			if (held[button] != pressed) {
				held[button] = pressed;
				if (pressed)
					downFrame[button] = Time.frameCount + 1;
				else
					upFrame[button] = Time.frameCount + 1;
			}
		}

		internal static void reset()
		{
			mousePosition = Vector3.zero;
			for (int i = 0; i < held.Length; i++) {
				held[i] = false;
				downFrame[i] = upFrame[i] = -1;
			}
		}
	}
}
