using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the game's windows: each entry (a dialog group with its arguments, or a portal) goes on
/// the stack of open windows, and the top entry's group, when it is a dialog here, is opened.
/// </summary>
public class WindowManager : MonoBehaviour
{
	public enum Portal { houseOfChiefs }

	private static WindowManager instance;

	public Stack<object[]> stack = new Stack<object[]>();
	public CoroutineUtility.Trigger animationTrigger = new CoroutineUtility.Trigger();

	public MailboxDialog mailboxDialog;
	public SellSoulBoneDialog sellSoulBoneDialog;
	public NationWarDialogs nationWarDialogs;
	private Dictionary<string, MonoBehaviour> dialogs;
	private bool nationWarDialogsInitialized;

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
		nationWarDialogs = createDialog<NationWarDialogs>("UI/NationWarDialogs");
		dialogs = new Dictionary<string, MonoBehaviour> {
			{ "mailboxDialog", mailboxDialog }, { "sellSoulBoneDialog", sellSoulBoneDialog }, { "nationWarDialogs", nationWarDialogs }
		};
	}

	// 닫힌 창은 꺼 두어 눌리지 않음; 마을 앞에 뜸
	private T createDialog<T>(string path) where T : MonoBehaviour
	{
		T dialog = Instantiate(Resources.Load<T>(path), transform);
		dialog.transform.localPosition = Vector3.back;
		dialog.gameObject.SetActive(false);
		return dialog;
	}

	public void open(string group, params object[] args)
	{
		Add(group, args);
		openLastDialog();
	}

	public void open(Portal portal)
	{
		stack.Push(new object[] { portal });
	}

	public void Add(string group, params object[] args)
	{
		var entry = new List<object> { group };
		entry.AddRange(args);
		stack.Push(entry.ToArray());
	}

	// 맨 위 항목을 그 그룹의 창으로 엶 (여기 있는 창이면)
	public void openLastDialog()
	{
		MonoBehaviour dialog;
		if (stack.Count == 0 || !(stack.Peek()[0] is string group) || !dialogs.TryGetValue(group, out dialog))
			return;
		object[] entry = stack.Peek();
		dialog.gameObject.SetActive(true);
		if (dialog is NationWarDialogs && !nationWarDialogsInitialized) {
			nationWarDialogsInitialized = true;
			nationWarDialogs.initialize();
		}
		if (dialog is DialogEntries entries)
			entries.open(entry[1..]);
		else
			((UIIcon)dialog).show();
	}

	public void popLastDialog()
	{
		if (stack.Count > 0)
			stack.Pop();
	}

	public void clearStack()
	{
		stack.Clear();
	}

	// 내비게이션 바는 소스에 없음: 가릴 것이 없음
	public void hideNaviBars()
	{
	}

	public void showNaviBars()
	{
	}
}
