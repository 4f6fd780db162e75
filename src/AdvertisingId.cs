/*
 * Requests the platform advertising identifier as a coroutine and keeps the id, tracking flag and
 * error message in static properties. When tracking is off, the id is replaced with a locally
 * generated value.
 */
using System;
using UnityEngine;
using System.Collections;

public class AdvertisingId : MonoBehaviour {
	public static string val { get; private set; }

	public static bool couldBeTrack { get; private set; }

	public static string error { get; private set; }

	/// <summary>
	/// Callers yield on this coroutine until the platform callback turns the trigger on.
	/// </summary>
	public static IEnumerator fetch() {
		var done = new CoroutineUtility.Trigger();
		Application.RequestAdvertisingIdentifierAsync((string advertisingId, bool trackingEnabled, string errorMsg) => {
			val = advertisingId;
			couldBeTrack = trackingEnabled;
			error = errorMsg;

			if (trackingEnabled == false) {
				generate();
			}

			done.turnOn();
		});

		while (done.isOn() == false) {
			yield return null;
		}
	}

	public static string generate() {
		// The id is seconds since startup, formatted with the invariant culture, followed by the
		// UTC ticks padded to 20 digits. The dot is then stripped, and the result is left-padded
		// with zeros to 32 characters.
		val = Time.realtimeSinceStartup.ToString(System.Globalization.CultureInfo.InvariantCulture) + DateTime.UtcNow.Ticks.ToString().PadLeft(20, '0');
		val = val.Replace(".", String.Empty);
		val = val.PadLeft(32, '0');

		return val;
	}

	public static string ToString() {
		return string.Format("[AdvertisingId: {0}, {1}, {2}]", val, couldBeTrack, error);
	}
}
