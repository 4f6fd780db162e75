using System.Collections.Generic;

/// <summary>
/// The battle's AI: its rules, updated each frame, press the battle's buttons.
/// </summary>
public class PVPAIManager
{
	// 규칙을 만드는 파일이 없어 비어 있음
	public List<PVPAIController> rules = new List<PVPAIController>();

	public void update(float time)
	{
		for (int i = 0; i < rules.Count; i++)
			rules[i].update(time);
	}

	public void aiAction(PVPAIController.ActionType type)
	{
		PVPGameManager gameManager = PVPGameManager.getRuntime();
		if (type == PVPAIController.ActionType.CollectAngerPoint) {
			foreach (PVPAngryPointButton charm in gameManager.charms.ToArray())
				charm.useCharm();
			return;
		}
		gameManager.skillItemUseInt((ButtonSaveInfo.ButtonSaveType)type, 0);
	}
}
