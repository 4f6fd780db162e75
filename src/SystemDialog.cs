/*
 * Builds modal dialogs from plain objects placed 5 units past the camera along z. open lays down a
 * 100 by 100 collider that swallows touches and adds the title and message labels, and addButton
 * adds tap targets that record an answer. The coroutines then wait a frame at a time until there
 * is an answer or the dialog is gone. The connecting splash is one shared instance, loaded on its
 * first show.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The system's modal dialogs, in front of the camera: a message with an OK button, or with Yes
/// and No buttons, and the connecting splash.
/// </summary>
public static class SystemDialog
{
	private static ConnectingSplashForZoo connectingSplash;

	public static IEnumerator confirmDialog(string message)
	{
		return confirmDialog(message, string.Empty);
	}

	public static IEnumerator confirmDialog(string message, string title)
	{
		// -1 means unanswered; the buttons set 1 or 0.
		int answer = -1;
		GameObject dialog = open("ConfirmDialog", message, title);
		addButton(dialog, "OkButton", 0f, delegate { answer = 1; });

		// Destroyed objects compare equal to null in Unity, so the loop also ends if other code
		// destroys the dialog.
		while (answer < 0 && dialog != null)
			yield return null;
		UnityEngine.Object.Destroy(dialog);
	}

	/// <summary>
	/// Answers 1 for yes and 0 for no.
	/// </summary>
	public static IEnumerator yesNoDialog(string message, Action<int> result)
	{
		int answer = -1;
		GameObject dialog = open("YesNoDialog", message, string.Empty);
		addButton(dialog, "YesButton", -1.5f, delegate { answer = 1; });
		addButton(dialog, "NoButton", 1.5f, delegate { answer = 0; });

		while (answer < 0 && dialog != null)
			yield return null;
		UnityEngine.Object.Destroy(dialog);
		// When the dialog was destroyed before any press, result receives -1.
		result(answer);
	}

	/// <summary>
	/// Asks whether to spend the soul gems, showing the cost; answers 1 for yes and 0 for no.
	/// </summary>
	public static IEnumerator confirmSpendSoulgemDialog(string message, int cost, Action<int> result)
	{
		IEnumerator dialog = yesNoDialog(message, result);
		// One step builds the dialog so the cost label can be added to it; yielding the enumerator
		// then lets Unity resume it at its wait loop.
		dialog.MoveNext();
		addLabel(GameObject.Find("YesNoDialog"), "Cost", cost.ToString(), -0.5f);
		yield return dialog;
	}

	// 화면 전체를 막는 배경 위에 제목과 메세지
	private static GameObject open(string name, string message, string title)
	{
		GameObject dialog = new GameObject(name);
		Vector3 front = CameraControl.getRuntime().transform.position;
		front.z += 5f;
		dialog.transform.position = front;
		dialog.AddComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
		// 창 뒤로는 아무것도 닿지 않음
		UIEventListener blocker = dialog.AddComponent<UIEventListener>();
		blocker.OnTouchStartDelegateList += UIEventListener.blockTouchStartEvent;
		blocker.OnPressStartDelegateList += UIEventListener.blockPressStartEvent;
		blocker.OnTapDelegateList += UIEventListener.blockTapEvent;
		blocker.OnPressEndDelegateList += UIEventListener.blockPressEndEvent;
		blocker.OnDragStartDelegateList += UIEventListener.blockDragEvent;

		if (!string.IsNullOrEmpty(title))
			addLabel(dialog, "Title", title, 1.5f);
		addLabel(dialog, "Message", message, 0.5f);
		return dialog;
	}

	private static void addLabel(GameObject dialog, string name, string text, float y)
	{
		GameObject label = new GameObject(name);
		label.transform.SetParent(dialog.transform, false);
		label.transform.localPosition = new Vector3(0f, y, 0f);
		label.AddComponent<TextMesh>().text = text;
	}

	private static void addButton(GameObject dialog, string name, float x, VoidDelegate onPress)
	{
		GameObject button = new GameObject(name);
		button.transform.SetParent(dialog.transform, false);
		// y -1.5 sits below the message, and z -0.1 puts the button just in front of the backdrop.
		button.transform.localPosition = new Vector3(x, -1.5f, -0.1f);
		button.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
		UIEventListener listener = button.AddComponent<UIEventListener>();
		// Tap and press end both set the answer; setting it twice does no harm.
		listener.OnTapDelegateList += onPress;
		listener.OnPressEndDelegateList += onPress;
	}

	public static void showConnectingSplash(float delay = 0.1f)
	{
		// Loaded again if the earlier instance was destroyed.
		if (connectingSplash == null) {
			GameObject splash = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/ConnectingSplashForZoo"));
			connectingSplash = splash.GetComponent<ConnectingSplashForZoo>();
			connectingSplash.initialize();
		}
		connectingSplash.show(delay);
	}

	public static void hideConnectingSplash()
	{
		// Before any show this does nothing.
		if (connectingSplash != null)
			connectingSplash.hide();
	}
}
