using UnityEngine;

/// <summary>
/// The battle's result, with its buttons (back, and in PvE retry) as children.
/// </summary>
public class BattleResultDialog : MonoBehaviour
{
	public void closeResult()
	{
		Destroy(gameObject);
	}

	// 랭크전과 연습 상대전의 보상 상자: 그 모드를 여는 파일이 없음
	public void setChestData()
	{
	}
}
