using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the game's windows: each entry (a dialog group with its arguments, or a portal) goes on
/// the stack of open windows, and a group that is a dialog here is shown.
/// </summary>
public class WindowManager : MonoBehaviour
{
	public enum Portal { houseOfChiefs }

	private static WindowManager instance;

	public Stack<object[]> stack = new Stack<object[]>();

	public MailboxDialog mailboxDialog;
	public SellSoulBoneDialog sellSoulBoneDialog;
	private Dictionary<string, UIIcon> dialogs;

	public static WindowManager getRuntime()
	{
		if (instance == null) {
			instance = new GameObject("WindowManager").AddComponent<WindowManager>();
		}
		return instance;
	}

	void Awake()
	{
		mailboxDialog = createDialog<MailboxDialog>("UI/MailboxDialog");
		sellSoulBoneDialog = createDialog<SellSoulBoneDialog>("UI/SellSoulBoneDialog");
		dialogs = new Dictionary<string, UIIcon> { { "mailboxDialog", mailboxDialog }, { "sellSoulBoneDialog", sellSoulBoneDialog } };
	}

	// 닫힌 창은 꺼 두어 눌리지 않음; 마을 앞에 뜸
	private T createDialog<T>(string path) where T : UIIcon
	{
		T dialog = Instantiate(Resources.Load<T>(path), transform);
		dialog.transform.localPosition = Vector3.back;
		dialog.gameObject.SetActive(false);
		return dialog;
	}

	public void open(string group, params object[] args)
	{
		var entry = new List<object> { group };
		entry.AddRange(args);
		stack.Push(entry.ToArray());

		UIIcon dialog;
		if (dialogs.TryGetValue(group, out dialog)) {
			dialog.gameObject.SetActive(true);
			dialog.show();
		}
	}

	public void open(Portal portal)
	{
		stack.Push(new object[] { portal });
	}
}
