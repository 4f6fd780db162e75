using System.Collections;
using System.Collections.Generic;
using System.Linq;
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

	public const float moveTime = 0.5f;     // moveTo가 카메라를 옮기는 시간
	public const float fadeTime = 0.3f;

	private static CameraControl instance;

	public static Rect screenBoundary;      // 화면에 보이는 월드 영역 (카메라 기준)

	public Transform center; // 화면 가운데의 월드 지점 (z = 0)
	public Rect mouseBoundary;              // 카메라 중심이 갈 수 있는 영역
	public Wind wind;
	public Transform snapTo;                // 카메라가 따라갈 것 (없으면 null)
	public bool mouseLock;	// 수업 중 카메라를 끌지 못함

	private Coroutine moving;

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
		Camera cam = GetComponent<Camera>();
		float height = 2 * cam.orthographicSize;
		screenBoundary = new Rect(-height * cam.aspect / 2, -height / 2, height * cam.aspect, height);
		if (center == null) {
			center = new GameObject("Center").transform;
			center.SetParent(transform, false);
			center.localPosition = new Vector3(0, 0, -transform.position.z);
		}
	}

	/// <summary>
	/// Moves the camera's centre to target, kept inside mouseBoundary, and answers how many
	/// seconds the move takes.
	/// </summary>
	public float moveTo(Vector2 target, bool now = false)
	{
		Vector3 to = new Vector3(Mathf.Clamp(target.x, mouseBoundary.xMin, mouseBoundary.xMax), Mathf.Clamp(target.y, mouseBoundary.yMin, mouseBoundary.yMax), transform.position.z);
		if (moving != null)
			StopCoroutine(moving);
		if (now || to == transform.position) {
			transform.position = to;
			return 0f;
		}
		moving = StartCoroutine(AnimationManager.smoothMove(transform, to, transform.localScale, moveTime, 0.5f));
		return moveTime;
	}

	// 화면을 검게 덮었다가 걷음
	public IEnumerator fadeOut()
	{
		return fade(0f, 1f);
	}

	public IEnumerator fadeIn()
	{
		return fade(1f, 0f);
	}

	IEnumerator fade(float from, float to)
	{
		SpriteRenderer fader = screenCover("Fader");
		fader.enabled = true;
		for (float timer = 0; timer < fadeTime; timer += Time.deltaTime) {
			fader.color = new Color(0f, 0f, 0f, from + (to - from) * timer / fadeTime);
			yield return null;
		}
		fader.color = new Color(0f, 0f, 0f, to);
		fader.enabled = to > 0f;
	}

	// 창 뒤의 마을을 어둡게 (z: 월드 깊이)
	public void showFilter(float z)
	{
		SpriteRenderer filter = screenCover("Filter");
		filter.transform.position = new Vector3(transform.position.x, transform.position.y, z);
		filter.enabled = true;
	}

	public void hideFilter()
	{
		screenCover("Filter").enabled = false;
	}

	private SpriteRenderer screenCover(string name)
	{
		Transform cover = transform.Find(name);
		if (cover == null) {
			cover = new GameObject(name).transform;
			cover.SetParent(transform, false);
			cover.gameObject.AddComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.5f);
		}
		return cover.GetComponent<SpriteRenderer>();
	}

	public Transform getLastObject()
	{
		return lastObject == null ? null : lastObject.transform;
	}

	// "On" + 사건 이름 ("OnTap")
	public string getLastEvent()
	{
		return "On" + lastEvent;
	}

	public static Vector3 convertMousePositionToWorld(Vector3 mousePosition, float z)
	{
		Vector3 world = Camera.main.ScreenToWorldPoint(mousePosition);
		return new Vector3(world.x, world.y, z);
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

	// 화면 좌표 아래의 콜라이더들, 카메라에 가까운 것부터
	private IEnumerable<GameObject> objectsAt(Vector3 screenPosition)
	{
		Vector3 world = GetComponent<Camera>().ScreenToWorldPoint(screenPosition);
		return Physics2D.OverlapPointAll(world).Reverse().OrderBy(hit => hit.transform.position.z).Select(hit => hit.gameObject);
	}

	// 그 사건의 처리기가 없는 리스너는 사건을 뒤의 것에 넘김 (막는 것은 block 처리기를 가짐)
	private void send(TouchEvent touchEvent, Vector3 screenPosition, Vector2 delta)
	{
		GameObject target = null;
		UIEventListener listener = null;
		foreach (GameObject hit in objectsAt(screenPosition)) {
			UIEventListener[] listeners = hit.GetComponents<UIEventListener>();
			target = hit;
			listener = listeners.Length > 0 ? listeners[0] : null;
			if (listener == null || listener.handles(touchEvent)) {
				break;
			}
		}
		if (target == null) {
			return;
		}
		lastObject = target;
		lastEvent = touchEvent;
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
