using UnityEngine;

public delegate void VoidDelegate(GameObject go);
public delegate void FloatDelegate(GameObject go, float value);
public delegate void VectorDelegate(GameObject go, Vector2 delta);
public delegate void DeepPressDelegate(GameObject go, float pressure);

/// <summary>
/// The input events of one object, sent by CameraControl when the pointer acts on its collider;
/// an event it has no handler for goes on to the object behind. The static block handlers do
/// nothing: a blocker that holds them swallows the event.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public DelegateList<VoidDelegate> OnTouchStartDelegateList = new DelegateList<VoidDelegate>();
	public DelegateList<FloatDelegate> OnPressStartDelegateList = new DelegateList<FloatDelegate>();
	public DelegateList<VoidDelegate> OnTapDelegateList = new DelegateList<VoidDelegate>();
	public DelegateList<VoidDelegate> OnPressEndDelegateList = new DelegateList<VoidDelegate>();
	public DelegateList<VectorDelegate> OnDragStartDelegateList = new DelegateList<VectorDelegate>();
	public DelegateList<DeepPressDelegate> OnDeepPressDelegateList = new DelegateList<DeepPressDelegate>();

	/// <summary>
	/// The listener of an object, added with a box collider when the object has none, so that
	/// the pointer reaches it.
	/// </summary>
	public static UIEventListener get(GameObject go)
	{
		if (go.GetComponent<Collider2D>() == null)
			go.AddComponent<BoxCollider2D>();
		return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
	}

	// 화면 전체를 덮음 (바깥을 누르면 닫히는 창)
	public static void setToFullScreen(BoxCollider2D collider)
	{
		Vector3 scale = collider.transform.lossyScale;
		collider.size = new Vector2(CameraControl.screenBoundary.width / scale.x, CameraControl.screenBoundary.height / scale.y);
	}

	public bool handles(CameraControl.TouchEvent touchEvent)
	{
		switch (touchEvent) {
		case CameraControl.TouchEvent.TouchStart: return OnTouchStartDelegateList.Count > 0;
		case CameraControl.TouchEvent.PressStart: return OnPressStartDelegateList.Count > 0;
		case CameraControl.TouchEvent.Tap: return OnTapDelegateList.Count > 0;
		case CameraControl.TouchEvent.PressEnd: return OnPressEndDelegateList.Count > 0;
		default: return OnDragStartDelegateList.Count > 0;
		}
	}

	private void fire(DelegateList<VoidDelegate> handlers)
	{
		foreach (VoidDelegate d in handlers.ToArray())
			d(gameObject);
	}

	public void touchStart()
	{
		fire(OnTouchStartDelegateList);
	}

	public void pressStart(float duration)
	{
		foreach (FloatDelegate d in OnPressStartDelegateList.ToArray())
			d(gameObject, duration);
	}

	public void tap()
	{
		fire(OnTapDelegateList);
	}

	public void pressEnd()
	{
		fire(OnPressEndDelegateList);
	}

	public void dragStart(Vector2 delta)
	{
		foreach (VectorDelegate d in OnDragStartDelegateList.ToArray())
			d(gameObject, delta);
	}

	public static void blockTouchStartEvent(GameObject go) { }
	public static void blockPressStartEvent(GameObject go, float value) { }
	public static void blockTapEvent(GameObject go) { }
	public static void blockPressEndEvent(GameObject go) { }
	public static void blockDragEvent(GameObject go, Vector2 delta) { }
	public static void blockDeepPressEvent(GameObject go, float pressure) { }
}
