using UnityEngine;

/// <summary>
/// Fills a scroll field's content with one element per entry; padding and margin are (left, top,
/// right, bottom).
/// </summary>
public class UIScrollFieldAdder : MonoBehaviour
{
	public UIContent content;
	public UIComponent scrollField;
	public Vector4 padding;
	public Vector4 margin;

	public void initializingAdder()
	{
		content.width = scrollField.width;
		content.height = scrollField.height;
	}

	public virtual void updateInfo()
	{
	}

	protected virtual void createNewElement(int i)
	{
	}

	protected void showAnItem(Transform item)
	{
		item.gameObject.SetActive(true);
	}

	protected void hideAnItem(Transform item)
	{
		item.gameObject.SetActive(false);
	}
}
