/*
 * Feeds a fake mouse through Input.setMouse and steps the player loop by hand. It checks how
 * CameraControl turns presses into tap, press-end and drag events for the object under the
 * pointer, and when the connecting splash becomes visible.
 */
using UnityEngine;
using Xunit;

public class InputTests
{
	/// <summary>
	/// Builds a clickable object at a world position and records each listener event as text,
	/// including the drag's x delta.
	/// </summary>
	static UIEventListener button(string name, Vector3 position, System.Collections.Generic.List<string> events)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>();
		UIEventListener listener = go.AddComponent<UIEventListener>();
		listener.OnTapDelegateList += g => events.Add("tap " + g.name);
		listener.OnPressEndDelegateList += g => events.Add("pressEnd " + g.name);
		listener.OnDragStartDelegateList += (g, d) => events.Add("drag " + g.name + " " + d.x);
		return listener;
	}

	[Fact]
	public void theNearestObjectUnderThePointerGetsTapPressEndOrDrag()
	{
		using (var play = new Play(false)) {
			CameraControl control = CameraControl.getRuntime();
			var events = new System.Collections.Generic.List<string>();
			button("Back", Vector3.zero, events);
			// Front is placed at z -1 and is expected to take the hit over Back at the same screen
			// point.
			button("Front", new Vector3(0, 0, -1), events);
			Vector3 center = Camera.main.WorldToScreenPoint(Vector3.zero);

			Input.setMouse(center, true);
			PlayerLoop.step();
			Input.setMouse(center, false);
			PlayerLoop.step();
			Assert.Equal("OnTap", control.getLastEvent());
			Assert.Equal("Front", control.getLastObject().name);

			// A press held for half a second ends as pressEnd rather than a tap, and the next
			// press, moved 72 pixels, becomes a drag.
			Input.setMouse(center, true);
			PlayerLoop.run(0.5f);
			Input.setMouse(center, false);
			PlayerLoop.step();

			Input.setMouse(center, true);
			PlayerLoop.step();
			Input.setMouse(center + new Vector3(72, 0, 0), true);
			PlayerLoop.step();
			Input.setMouse(center + new Vector3(72, 0, 0), false);
			PlayerLoop.step();
			Assert.Equal(new[] { "tap Front", "pressEnd Front", "drag Front 1" }, events);
		}
	}

	[Fact]
	public void theConnectingSplashShowsAfterItsDelayAndHidesAtOnce()
	{
		using (var play = new Play(false)) {
			CameraControl.getRuntime();
			// Hiding before the 0.5-second delay has passed keeps the splash hidden afterwards,
			// while a 0.1-second delay lets it show within 0.2 seconds.
			SystemDialog.showConnectingSplash(0.5f);
			Renderer splash = GameObject.Find("ConnectingSplashForZoo(Clone)/ConnectingSplash").GetComponent<Renderer>();
			play.run(0.2f);
			Assert.False(splash.enabled);
			SystemDialog.hideConnectingSplash();
			play.run(0.5f);
			Assert.False(splash.enabled);
			SystemDialog.showConnectingSplash(0.1f);
			play.run(0.2f);
			Assert.True(splash.enabled);
		}
	}
}
