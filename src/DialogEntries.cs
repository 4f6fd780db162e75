using UnityEngine;

/// <summary>
/// A group of dialogs that the window manager opens by an entry and its arguments.
/// </summary>
public abstract class DialogEntries : MonoBehaviour
{
	public abstract void open(params object[] param);
}
