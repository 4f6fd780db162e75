/*
 * Opens and closes the game's windows through one shared stack of entries, each an object array.
 * Awake loads the dialog prefabs, builds every screen hidden and inactive, wires tab buttons to
 * open screens, and wires each screen's ButtonCancel to close it. openLastDialog reads only the
 * top entry. A "houseDialogs" entry holding a building shows that building's dialog. A group name
 * found in the dictionary activates that dialog, then either hands the remaining arguments to
 * DialogEntries or shows it. close pops the top entry only when that entry opened the screen being
 * closed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the game's windows: each entry (a dialog group with its arguments, or a portal) goes on
/// the stack of open windows, and the top entry's group, when it is a dialog here, is opened; a
/// "houseDialogs" entry opens the dialog of the village building it hands in.
/// </summary>
public class WindowManager : MonoBehaviour
{
	public enum Portal { houseOfChiefs }

	/// <summary>
	/// Set only by getRuntime, which creates the object on first call; AddComponent runs Awake at
	/// once, so the dialogs exist before it returns.
	/// </summary>
	private static WindowManager instance;

	/// <summary>
	/// Entries are [screen] from show, [group, args...] from Add or open, or [portal]; only the top
	/// entry is ever read.
	/// </summary>
	public Stack<object[]> stack = new Stack<object[]>();
	public CoroutineUtility.Trigger animationTrigger = new CoroutineUtility.Trigger();

	public MailboxDialog mailboxDialog;
	public SellSoulBoneDialog sellSoulBoneDialog;
	public NationWarDialogs nationWarDialogs;
	/// <summary>
	/// Only these three group names open anything in openLastDialog; other names stay on the stack
	/// unopened.
	/// </summary>
	private Dictionary<string, MonoBehaviour> dialogs;
	/// <summary>
	/// NationWarDialogs.initialize runs on the first open of that group, not in Awake.
	/// </summary>
	private bool nationWarDialogsInitialized;
	public NaviBars naviBars;
	public PvpDialogs pvpDialogs;
	public MenuDialogs menuDialogs;
	public HouseDialogs houseDialogs;
	public DinoDialogs dinoDialogs;
	/// <summary>
	/// isShowing scans these: the mailbox and sell dialogs added in Awake plus every createScreen
	/// result; nationWarDialogs is not among them.
	/// </summary>
	private List<UIIcon> screens = new List<UIIcon>();

	public static WindowManager getRuntime()
	{
		if (instance == null) {
			instance = new GameObject("WindowManager").AddComponent<WindowManager>();
		}
		return instance;
	}

	void Awake()
	{
		mailboxDialog = createDialog<MailboxDialog>("UI/MailboxDialog", transform);
		sellSoulBoneDialog = createDialog<SellSoulBoneDialog>("UI/SellSoulBoneDialog", transform);
		nationWarDialogs = createDialog<NationWarDialogs>("UI/NationWarDialogs", transform);
		dialogs = new Dictionary<string, MonoBehaviour> {
			{ "mailboxDialog", mailboxDialog }, { "sellSoulBoneDialog", sellSoulBoneDialog }, { "nationWarDialogs", nationWarDialogs }
		};
		screens.Add(mailboxDialog);
		screens.Add(sellSoulBoneDialog);

		naviBars = Instantiate(Resources.Load<NaviBars>("UI/NaviBars"), transform);
		pvpDialogs = new GameObject("PvpDialogs").AddComponent<PvpDialogs>();
		// 랭크 상자는 "CombatModeSelectDialog(Clone)/RankBtn/..." 경로로 찾으므로 맨 위에 둠
		pvpDialogs.combatModeSelectDialog = createScreen<CombatModeSelectDialog>("CombatModeSelectDialog", null);
		pvpDialogs.combatRecordDialog = createScreen<CombatRecordDialog>("CombatRecordDialog", transform);
		pvpDialogs.aernaDionSelctDialog = createScreen<AernaDionSelctDialog>("AernaDionSelctDialog", transform);
		menuDialogs = new GameObject("MenuDialogs").AddComponent<MenuDialogs>();
		menuDialogs.rankingDialog = createScreen<RankingDialog>("RankingDialog", transform);
		menuDialogs.mainMenuDialog = createScreen<MainMenuDialog>("MainMenuDialog", transform);
		menuDialogs.marketDialog = createScreen<MarketDialog>("MarketDialog", transform);
		houseDialogs = new GameObject("HouseDialogs").AddComponent<HouseDialogs>();
		houseDialogs.houseNaviBar = Instantiate(Resources.Load<UIIcon>("UI/HouseNaviBar"), transform);
		houseDialogs.zooEditDlg = createScreen<ZooEditDialog>("ZooEditDialog", transform);
		houseDialogs.produceHouseDialog = createScreen<ProduceHouseDialog>("ProduceHouseDialog", transform);
		houseDialogs.barrackDialog = createScreen<BarrackDialog>("BarrackDialog", transform);
		houseDialogs.towerRepairDialog = createScreen<TowerRepairDialog>("TowerRepairDialog", transform);
		houseDialogs.arenaEditDlg = createScreen<ArenaEditDialog>("ArenaEditDialog", transform);
		dinoDialogs = new GameObject("DinoDialogs").AddComponent<DinoDialogs>();
		dinoDialogs.warriorSelectionDialog = createScreen<WarriorSelectionDialog>("WarriorSelectionDialog", transform);

		// 각 화면은 그것을 여는 탭으로
		CombatNaviBar combatBar = naviBars.slgSliderPanel.combatNaviBar;
		opens(combatBar.combatBtn, pvpDialogs.combatModeSelectDialog);
		opens(combatBar.recordBtn, pvpDialogs.combatRecordDialog);
		opens(combatBar.rankingBtn, menuDialogs.rankingDialog);
		opens(naviBars.slgSliderPanel.menuNaviBar.menuBtn, menuDialogs.mainMenuDialog);
		opens(menuDialogs.mainMenuDialog.market, menuDialogs.marketDialog);
		// ArenaBtn is looked up by name, so the combat mode prefab must have that child.
		opens(pvpDialogs.combatModeSelectDialog.transform.Find("ArenaBtn"), pvpDialogs.aernaDionSelctDialog);
		opens(houseDialogs.zooEditDlg.warriorEdit, dinoDialogs.warriorSelectionDialog);
	}

	// 닫힌 채로; 오른쪽 위 ButtonCancel을 누르면 닫힘 (창의 다른 버튼과 겹치지 않음)
	private T createScreen<T>(string name, Transform parent) where T : UIIcon
	{
		T screen = createDialog<T>("UI/" + name, parent);
		screen.hide();
		Transform cancel = screen.transform.Find("ButtonCancel");
		cancel.localPosition = new Vector3(4f, 3f, 0f);
		UIEventListener.get(cancel.gameObject).OnTapDelegateList += delegate { close(screen); };
		screens.Add(screen);
		return screen;
	}

	private void opens(Component button, UIIcon screen)
	{
		UIEventListener.get(button.gameObject).OnTapDelegateList += delegate { show(screen); };
	}

	public void show(UIIcon screen)
	{
		// Pushing the screen itself lets close recognise this entry and pop it.
		stack.Push(new object[] { screen });
		display(screen);
	}

	private void display(UIIcon screen)
	{
		screen.gameObject.SetActive(true);
		screen.show();
	}

	// 맨 위 항목이 이 창을 열었으면 그 항목도 뺌
	public void close(UIIcon screen)
	{
		// Example: show(A) then show(B) leaves B on top; close(A) hides A but pops nothing, and
		// close(B) then pops B, leaving A's entry.
		if (stack.Count > 0 && screenOf(stack.Peek()) == screen)
			stack.Pop();
		screen.hide();
		screen.gameObject.SetActive(false);
	}

	// 열린 창이 있음
	public bool isShowing()
	{
		// Freshly built screens are inactive and hidden, so they don't count until shown.
		return screens.Exists(x => x.gameObject.activeSelf && !x.isHiding());
	}

	public void hideNaviBars()
	{
		naviBars.hide();
		houseDialogs.houseNaviBar.hide();
	}

	// 닫힌 창은 꺼 두어 눌리지 않음; 마을 앞에 뜸
	private T createDialog<T>(string path, Transform parent) where T : MonoBehaviour
	{
		T dialog = Instantiate(Resources.Load<T>(path), parent);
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
		// Nothing opens here; openLastDialog skips a portal because its first element is not a
		// string.
		stack.Push(new object[] { portal });
	}

	public void Add(string group, params object[] args)
	{
		// Example: Add("mailboxDialog", 3) pushes ["mailboxDialog", 3].
		var entry = new List<object> { group };
		entry.AddRange(args);
		stack.Push(entry.ToArray());
	}

	// 항목이 여는 창: show의 창, 또는 "houseDialogs" 항목이 건넨 건물을 누르면 뜨는 창
	private static UIIcon screenOf(object[] entry)
	{
		// The pattern matches only two-element arrays of "houseDialogs" and an SLGhouse; any other
		// entry yields its first element as a UIIcon, or null for a group name or portal.
		return entry is ["houseDialogs", SLGhouse house] ? house.dialog : entry[0] as UIIcon;
	}

	// 맨 위 항목을 그 그룹의 창으로 엶 (여기 있는 창이면; 창이 없는 건물과 포털은 스택에만)
	public void openLastDialog()
	{
		MonoBehaviour dialog;
		// Checked first because a building's dialog lives on the building, not in the dictionary.
		if (stack.Count > 0 && stack.Peek() is ["houseDialogs", SLGhouse house]) {
			display(house.dialog);
			return;
		}
		// An empty stack, a portal or an unknown group leaves everything unchanged.
		if (stack.Count == 0 || !(stack.Peek()[0] is string group) || !dialogs.TryGetValue(group, out dialog))
			return;
		object[] entry = stack.Peek();
		dialog.gameObject.SetActive(true);
		if (dialog is NationWarDialogs && !nationWarDialogsInitialized) {
			nationWarDialogsInitialized = true;
			nationWarDialogs.initialize();
		}
		// entry[1..] copies the arguments after the group name; with no arguments it is an empty
		// array.
		if (dialog is DialogEntries entries)
			entries.open(entry[1..]);
		else
			((UIIcon)dialog).show();
	}

	public void popLastDialog()
	{
		// Only drops the entry; the window it opened stays shown.
		if (stack.Count > 0)
			stack.Pop();
	}

	public void clearStack()
	{
		// Windows opened by the removed entries stay shown.
		stack.Clear();
	}

	public void showNaviBars()
	{
		naviBars.show();
	}
}
