using UnityEngine;

public static class CoroutineUtility
{
	/// <summary>
	/// A flag that a coroutine polls: turned on by a callback or a button, reset by the waiter.
	/// </summary>
	public class Trigger
	{
		private bool on;

		public void turnOn(GameObject go = null)
		{
			on = true;
		}

		// 알린 것은 지움
		public bool isOn()
		{
			bool wasOn = on;
			on = false;
			return wasOn;
		}

		public void reset()
		{
			on = false;
		}
	}
}
