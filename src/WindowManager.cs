using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the game's windows: each entry (a dialog group with its arguments, or a portal) goes on
/// the stack of open windows.
/// </summary>
public class WindowManager : MonoBehaviour
{
	public enum Portal { houseOfChiefs }

	private static WindowManager instance;

	public Stack<object[]> stack = new Stack<object[]>();

	public static WindowManager getRuntime()
	{
		if (instance == null) {
			instance = new GameObject("WindowManager").AddComponent<WindowManager>();
		}
		return instance;
	}

	public void open(string group, params object[] args)
	{
		var entry = new List<object> { group };
		entry.AddRange(args);
		stack.Push(entry.ToArray());
	}

	public void open(Portal portal)
	{
		stack.Push(new object[] { portal });
	}
}
