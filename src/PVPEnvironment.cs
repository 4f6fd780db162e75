/*
 * Read-only queries that the AI rules use on the battle, each read from the battle manager at call
 * time. The skill and buff checks all return false.
 */
using System.Collections.Generic;

/// <summary>
/// What the AI rules read of the battle, from its manager. Skills and buffs are in no file.
/// </summary>
public static class PVPEnvironment
{
	/// <summary>
	/// Goes through getRuntime, which builds a manager if none exists yet.
	/// </summary>
	private static PVPGameManager manager { get { return PVPGameManager.getRuntime(); } }

	public static float getAPRatio()
	{
		// Cast before dividing, so 3 AP of 10 gives 0.3 rather than the integer 0.
		return (float)manager.dinoAP / manager.maxDinoAP;
	}

	public static float getRetreatCDTimer()
	{
		return manager.retreatCDTimer;
	}

	public static int getAPOnGroundAmount()
	{
		return manager.charms.Count;
	}

	public static int getFirstHouseType()
	{
		return houseType(0);
	}

	public static int getSecondHouseType()
	{
		return houseType(1);
	}

	// 없는 집은 -1
	private static int houseType(int n)
	{
		// With one house, houseType(1) gives -1.
		return n < manager.houses.Count ? manager.houses[n].houseInfo.type : -1;
	}

	public static List<PVPActor> getFightingHouse()
	{
		return manager.fightingHouses;
	}

	public static float getDionHpRatio()
	{
		return manager.dino.hpRatio;
	}

	public static float getFirstHouseHpRatio()
	{
		// No house reads as 0 here, not -1 as the house types do.
		return manager.houses.Count > 0 ? manager.houses[0].hpRatio : 0;
	}

	// 병사들의 평균 (병사가 없으면 0)
	public static float getSoldierHpRatio()
	{
		float sum = 0;
		foreach (PVPActor soldier in manager.soldiers)
			sum += soldier.hpRatio;
		// Two soldiers at 1 and 0.5 give 0.75.
		return manager.soldiers.Count > 0 ? sum / manager.soldiers.Count : 0;
	}

	public static int getSkillUseTime()
	{
		return manager.skillUseTime;
	}

	public static int getSoldierCount()
	{
		return manager.soldiers.Count;
	}

	public static int soldierAmount(int type)
	{
		return manager.soldiers.FindAll(soldier => soldier.type == type).Count;
	}

	public static bool checkSkillIsInFirstHouse(SpecialAttackType skill)
	{
		return false;
	}

	public static bool checkFirstHouseAttackSkill(SpecialAttackType skill)
	{
		return false;
	}

	public static bool checkDinoHaveBuff(string buff)
	{
		return false;
	}

	public static bool checkHouseHaveBuff(string buff)
	{
		return false;
	}

	public static bool checkSoldierHaveBuff(string buff)
	{
		return false;
	}
}
