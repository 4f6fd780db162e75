using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dino pens right of the chief's house: the lab, the pens at 1 to n, the sign for the next
/// pen, the arena and the backdoor.
/// </summary>
public class ZooManager : MonoBehaviour
{
	public const float zooWidth = 11.8f;

	private DatabaseManager dbManager;
	private TribalManager tribalManager;

	public List<Zoo> zoos = new List<Zoo>();
	public DinoLab dinoLab;
	private BuildZooSign buildZooSign;
	private Zoo arena;
	public Zoo ArenaZoo { get { return arena; } }
	private Backdoor backdoor;

	public static float getPositionX(int n)
	{
		return zooWidth * n;
	}

	public Vector3 getPosition(int n)
	{
		return new Vector3(getPositionX(n), tribalManager.ground);
	}

	public IEnumerator initialize(TribalManager tribalManager)
	{
		dbManager = DatabaseManager.getRuntime();
		this.tribalManager = tribalManager;

		int n = tribalManager.tribe.dinoZoos.Count;
		dinoLab = Instantiate(Resources.Load<DinoLab>("DinoZoo/DinoLab"), new Vector3(getPositionX(1) / 2, tribalManager.ground), Quaternion.identity);
		for (int i = 1; i <= n; i++) {
			zoos.Add(createZoo(i));
			DinoDynamicInfoObject dino = tribalManager.tribe.dinos.Find(x => x.id == tribalManager.tribe.dinoZoos[i - 1].dinoId);
			if (dino != null)
				zoos[i - 1].showDino(dino);
		}

		buildZooSign = Instantiate(Resources.Load<BuildZooSign>("DinoZoo/BuildZooSign"), getPosition(n + 1), Quaternion.identity);
		UIEventListener.get(buildZooSign.gameObject);
		buildZooSign.initialize(tribalManager);

		arena = createZoo(n + 2);
		arena.name = "Arena";
		arena.zooId = 0;
		// 경기장(우리 너비)을 누르면 경기장 편집 창
		UIEventListener.get(arena.gameObject).OnTapDelegateList += delegate { WindowManager.getRuntime().show(WindowManager.getRuntime().houseDialogs.arenaEditDlg); };
		arena.GetComponent<BoxCollider2D>().size = new Vector2(zooWidth, 1f);
		backdoor = Instantiate(Resources.Load<Backdoor>("DinoZoo/Backdoor"), getPosition(n + 2) + Vector3.right * 8f, Quaternion.identity);
		yield break;
	}

	private Zoo createZoo(int n)
	{
		Zoo zoo = Instantiate(Resources.Load<Zoo>("DinoZoo/DinoZoo"), getPosition(n), Quaternion.identity);
		zoo.zooId = n;
		// 우리 가운데 반 폭을 누르면 그 창 (경기장은 아님; 옆의 실험실과 겹치지 않음)
		UIEventListener.get(zoo.gameObject);
		zoo.GetComponent<BoxCollider2D>().size = new Vector2(zooWidth / 2, 1f);
		zoo.GetComponent<UIEventListener>().OnTapDelegateList += delegate {
			if (zoo.zooId > 0)
				WindowManager.getRuntime().show(WindowManager.getRuntime().houseDialogs.zooEditDlg);
		};
		return zoo;
	}

	/// <summary>
	/// True while the tribe has fewer pens than the highest level allows.
	/// </summary>
	public bool isExpandable()
	{
		return zoos.Count < dbManager.topBuildLimit.dinoZoo;
	}

	// 서버에 짓고 간판 자리에 새 우리
	public IEnumerator startBuilding()
	{
		bool built = false;
		yield return StartCoroutine(dbManager.buildDinoZoo(result => built = result));
		if (!built)
			yield break;

		zoos.Add(createZoo(zoos.Count + 1));
		tribalManager.expandZoo();
		// 간판은 재화가 바뀔 때만 새로 그리는데, 재화는 우리보다 한 프레임 먼저 바뀜
		if (buildZooSign != null)
			buildZooSign.updateInfo();
	}

	public void destroy()
	{
		foreach (Zoo zoo in zoos)
			Destroy(zoo.gameObject);
		zoos.Clear();
		// 정찰한 마을에는 우리 쪽이 없음
		foreach (Component part in new Component[] { dinoLab, buildZooSign, arena, backdoor })
			if (part != null)
				Destroy(part.gameObject);
	}
}
