using UnityEngine;

/// <summary>
/// Sits on the main camera. Its input part turns the pointer's press and release into touch
/// start, tap, press start and end, and drag on the object under the pointer, through that
/// object's UIEventListener.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public enum TouchEvent { None, TouchStart, PressStart, Tap, PressEnd, DragStart }

	public const float pressTime = 0.3f;    // 이보다 오래 누르면 탭이 아니라 누르기
	public const float dragDistance = 10f;  // 화면상 이동 거리(픽셀)가 이보다 크면 드래그

	private static CameraControl instance;

	public Transform center; // 화면 가운데의 월드 지점 (z = 0)

	private GameObject lastObject;
	private TouchEvent lastEvent = TouchEvent.None;
	private Vector3 pressPosition;
	private float pressedFor;
	private bool pressing, dragging;

	public static CameraControl getRuntime()
	{
		if (instance == null) {
			Camera cam = Camera.main;
			if (cam == null) {
				cam = new GameObject("Main Camera").AddComponent<Camera>();
				cam.transform.position = new Vector3(0, 0, -10);
			}
			instance = cam.GetComponent<CameraControl>() ?? cam.gameObject.AddComponent<CameraControl>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
		if (center == null) {
			center = new GameObject("Center").transform;
			center.SetParent(transform, false);
			center.localPosition = new Vector3(0, 0, -transform.position.z);
		}
	}

	public GameObject getLastObject()
	{
		return lastObject;
	}

	public TouchEvent getLastEvent()
	{
		return lastEvent;
	}

	void Update()
	{
		Vector3 pointer = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			pressPosition = pointer;
			pressedFor = 0;
			pressing = false;
			dragging = false;
			send(TouchEvent.TouchStart, pointer, Vector2.zero);
		} else if (Input.GetMouseButton(0)) {
			pressedFor += Time.unscaledDeltaTime;
			Vector3 moved = pointer - pressPosition;
			if (!dragging && moved.magnitude > dragDistance) {
				dragging = true;
				send(TouchEvent.DragStart, pressPosition, GetComponent<Camera>().ScreenToWorldPoint(pointer) - GetComponent<Camera>().ScreenToWorldPoint(pressPosition));
			} else if (!dragging && !pressing && pressedFor >= pressTime) {
				pressing = true;
				send(TouchEvent.PressStart, pointer, Vector2.zero);
			}
		}
		if (Input.GetMouseButtonUp(0) && !dragging) {
			send(pressing ? TouchEvent.PressEnd : TouchEvent.Tap, pointer, Vector2.zero);
		}
	}

	// 화면 좌표 아래에서 카메라에 가장 가까운 콜라이더
	private GameObject objectAt(Vector3 screenPosition)
	{
		Vector3 world = GetComponent<Camera>().ScreenToWorldPoint(screenPosition);
		Collider2D nearest = null;
		foreach (Collider2D hit in Physics2D.OverlapPointAll(world)) {
			if (nearest == null || hit.transform.position.z <= nearest.transform.position.z) {
				nearest = hit;
			}
		}
		return nearest == null ? null : nearest.gameObject;
	}

	private void send(TouchEvent touchEvent, Vector3 screenPosition, Vector2 delta)
	{
		GameObject target = objectAt(screenPosition);
		if (target == null) {
			return;
		}
		lastObject = target;
		lastEvent = touchEvent;
		UIEventListener listener = target.GetComponent<UIEventListener>();
		if (listener == null) {
			return;
		}
		switch (touchEvent) {
		case TouchEvent.TouchStart: listener.touchStart(); break;
		case TouchEvent.PressStart: listener.pressStart(pressedFor); break;
		case TouchEvent.Tap: listener.tap(); break;
		case TouchEvent.PressEnd: listener.pressEnd(); break;
		case TouchEvent.DragStart: listener.dragStart(delta); break;
		}
	}
}
