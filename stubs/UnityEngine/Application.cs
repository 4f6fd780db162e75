// Stand-in for UnityEngine.Application. The device answers an advertising-id request in the
// next frame with tracking off and no id, as a device with ad tracking disabled does.
namespace UnityEngine
{
	public static class Application
	{
		// Where the game keeps its files; the host and the tests may point it elsewhere.
		public static string persistentDataPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "PersistentData");

		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
		{
			PlayerLoop.later(() => delegateMethod(string.Empty, false, string.Empty));
			return true;
		}
	}
}
