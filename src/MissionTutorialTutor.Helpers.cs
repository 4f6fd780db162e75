/*
 * Helpers for the tutorial lessons. highlight and unHighlight move objects toward the camera and
 * back, sharing the highlightNotes map. The blocker covers the view to catch taps. The coroutines
 * let a lesson yield until a tap, a camera move, a dialog or the slider menu is done.
 */
using UnityEngine;
using System.Collections;

public partial class MissionTutorialTutor : MonoBehaviour
{
	// 강조: 원래 위치를 적어 두고 z만 앞으로
	public void highlight(Transform t, float z)
	{
		// Only the first call records a position, so repeated highlights still restore the
		// original: at (2,3,0), highlight to z -5 then -6, and unHighlight returns it to (2,3,0).
		if (!highlightNotes.ContainsKey(t))
			highlightNotes[t] = t.position;
		t.position = new Vector3(t.position.x, t.position.y, z);
	}

	// 적어 둔 위치로 되돌림 (적은 것이 없으면 건너뜀)
	public void unHighlight(params Transform[] items)
	{
		foreach (Transform t in items) {
			Vector3 note;
			if (highlightNotes.TryGetValue(t, out note)) {
				t.position = note;
				highlightNotes.Remove(t);
			}
		}
	}

	// 화면 밖으로; 수업이 위치를 다시 정하면 보임
	public void hideItems(params Transform[] items)
	{
		foreach (Transform t in items)
			t.position = new Vector3(t.position.x, 1000f, t.position.z);
	}

	// 화면을 덮는 막이 z에서 뒤의 입력을 삼킴
	public void enableBlocker(float z)
	{
		blocker.gameObject.SetActive(true);
		// Centred on the camera's current x and y, so the cover follows wherever the camera has
		// been moved.
		blocker.position = new Vector3(cameraCtrl.transform.position.x, cameraCtrl.transform.position.y, z);
		blocker.GetComponent<BoxCollider2D>().size = new Vector2(100f, 100f);
	}

	public void disableBlocker()
	{
		blocker.gameObject.SetActive(false);
	}

	IEnumerator keepBlockerEnable(float seconds)
	{
		enableBlocker(blocker.position.z);
		yield return new WaitForSeconds(seconds);
	}

	// 다음 탭까지
	IEnumerator waitForClick()
	{
		// Skips the current frame, so a release in the frame the wait starts does not count as the
		// tap.
		yield return null;
		while (!Input.GetMouseButtonUp(0))
			yield return null;
	}

	void setInstructionText(string text, Vector3 position)
	{
		instructionText.setText(text);
		instructionPanel.position = position;
	}

	void harvestAllGhostfire()
	{
		if (slgTribalManager != null)
			slgTribalManager.harvestAllGhostfire(cameraCtrl.transform.position.x);
	}

	CutscenePlayer getCutscenePlayer()
	{
		// Made once on first use and reused after that; the talk bubble is handed over only at
		// creation.
		if (_cutscenePlayer == null) {
			_cutscenePlayer = new GameObject("CutscenePlayer").AddComponent<CutscenePlayer>();
			_cutscenePlayer.initialize(talkBubble);
		}
		return _cutscenePlayer;
	}

	// 카메라가 다 옮겨질 때까지 (적어도 minSeconds)
	IEnumerator moveCameraTo(Vector2 target, float minSeconds = 0f)
	{
		// Waits the longer of the move's returned duration and minSeconds: a 0.4 second move with
		// minSeconds 1 waits 1 second.
		yield return new WaitForSeconds(Mathf.Max(cameraCtrl.moveTo(target), minSeconds));
	}

	IEnumerator isDialogAnimFinished(UIIcon dialog)
	{
		while (!dialog.gameObject.activeInHierarchy || dialog.isHiding())
			yield return null;
	}

	IEnumerator waitForSliderOpen()
	{
		while (!windowManager.naviBars.slgSliderPanel.sliderPanel.isMenuOpen)
			yield return null;
	}

	// 탭할 때까지 말풍선
	IEnumerator showTalkBubble(CutsceneLine line)
	{
		talkBubble.show(line);
		yield return StartCoroutine(waitForClick());
		talkBubble.hide();
	}
}
