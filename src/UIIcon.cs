using UnityEngine;

/// <summary>
/// A piece of UI that shows and hides as one: the renderers of its subtree, except those under
/// another UIIcon, which shows and hides itself.
/// </summary>
public class UIIcon : UIComponent
{
	public int id;
	protected bool cutoff;
	protected Vector4 cutoffArea;
	private bool hiding;

	public virtual void show()
	{
		hiding = false;
		setRenderers(transform, true);
	}

	public virtual void hide()
	{
		hiding = true;
		setRenderers(transform, false);
	}

	public void addChild(UIIcon icon)
	{
		icon.transform.SetParent(transform, false);
	}

	public bool isHiding()
	{
		return hiding;
	}

	// 스크롤 영역 밖은 잘라냄
	public virtual void setCutoff(bool cutoff, Vector4 cutoffArea)
	{
		this.cutoff = cutoff;
		this.cutoffArea = cutoffArea;
	}

	private static void setRenderers(Transform t, bool visible)
	{
		foreach (Renderer r in t.gameObject.GetComponents<Renderer>())
			r.enabled = visible;
		foreach (Transform child in t)
			if (child.gameObject.GetComponents<UIIcon>().Length == 0)
				setRenderers(child, visible);
	}
}
