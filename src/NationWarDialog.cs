using UnityEngine;

/// <summary>
/// One of the nation war dialogs: shown while open, switched off when closed; its buttons stand in
/// front of the group's exit collider and turn on the group's triggers.
/// </summary>
public class NationWarDialog : UIIcon
{
	protected NationWarDialogs dialogs;

	protected void initializeDialog()
	{
		dialogs = transform.parent.GetComponent<NationWarDialogs>();
		gameObject.SetActive(false);
	}

	protected void button(string name, float x, float y, CoroutineUtility.Trigger trigger)
	{
		Transform button = transform.Find(name);
		button.localPosition = new Vector3(x, y, -0.5f);
		UIEventListener.get(button.gameObject).OnTapDelegateList += trigger.turnOn;
	}

	protected void showDialog()
	{
		gameObject.SetActive(true);
		show();
	}

	public void close()
	{
		hide();
		gameObject.SetActive(false);
	}
}
