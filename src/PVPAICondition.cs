/*
 * Evaluates an AI rule tree for the PVP mode. Each node tests one game quantity read from
 * PVPEnvironment against a configured float or string, and may combine that test with child nodes
 * by And or Or. checkComplete evaluates a node, negates it when reverseCondition is set, and
 * recurses into children.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVPAICondition
{

	public enum Logic
	{
		Normal,
		And,
		Or
	}

	public enum ValueType
	{
		Object,
		Float,
		Int,
		String
	}

	public enum Comparison
	{
		Greater,
		Less,
		Equal,
		GreaterEqual,
		LessEqual,
		NotEqual
	}
	public enum ConditionType
	{
		None,
		APRatio,
		SoldierSummonAmount,
		SoldierCount,
		SoldierInRetreatCD,
		AngerPointOnGround,
		FirstHouseType,
		SecoundHouseType,
		FightHouseType,
		FirstHouseSkills,
		FirstHouseSkillAttack,
		DionHp,
		HouseHp,
		SoldierHp,
		DinoHaveBuff,
		HouseHaveBuff,
		SoldierHaveBuff,
		SkillUseTime,
		SoldierInRetreat
	}

	/// <summary>
	/// logicType sets how the node's own test combines with its children. conditionFloatValue is
	/// the numeric operand, or a value cast to int or to SpecialAttackType, and
	/// conditionStringValue is the argument to the buff checks.
	/// </summary>
	private Logic logicType;
	private enumComparison comparison;
	private ConditionType conditionType;
	private float conditionFloatValue;
	private string conditionStringValue;
	public bool reverseCondition = false; 
	private List<PVPAICondition> conditions = new List<PVPAICondition>();
	/// <summary>
	/// Any value other than -1 makes every checkProperty call log its result with this id.
	/// </summary>
	public int id = -1;

	public PVPAICondition()
	{
	}
	
	/// <summary>
	/// Children are added before setLogictype because And or Or with no children falls back to
	/// Normal.
	/// </summary>
	public PVPAICondition(Logic type, params PVPAICondition[] condition)
	{
		conditions.AddRange(condition);
		setLogictype(type);
	}
	public PVPAICondition(string conditionStringValue, enumComparison comparison, ConditionType conditionType)
	{
		this.conditionStringValue = conditionStringValue;
		this.comparison = comparison;
		this.conditionType = conditionType;
	}
	
	public PVPAICondition(float conditionFloatValue, enumComparison comparison, ConditionType conditionType)
	{
		this.conditionFloatValue = conditionFloatValue;
		this.comparison = comparison;
		this.conditionType = conditionType;
	}

	/// <summary>
	/// Appends more children and resets the logic; passing Normal makes the node ignore all its
	/// children.
	/// </summary>
	public void addAICondition(Logic type, params PVPAICondition[] condition)
	{
		conditions.AddRange(condition);
		setLogictype(type);
	}

	private void setLogictype(Logic type)
	{
		switch(type)
		{
		case Logic.Normal:
			logicType = Logic.Normal;
			break;
		case Logic.And:
		case Logic.Or:
			if (conditions.Count == 0)
			{
				logicType = Logic.Normal;
			}
			else
			{
				logicType = type;
			}
			break;
		}
	}

	public bool checkComplete()
	{
		bool value = checkLogic();
		if(reverseCondition)
		{
			return !value;
		}
		return value;
	}
	/// <summary>
	/// The node's own test always runs first. And needs it and every child, and Or needs it or any
	/// child, both stopping at the first deciding result.
	/// </summary>
	private bool checkLogic()
	{
		switch(logicType)
		{
		case Logic.Normal:
			return checkProperty();
		case Logic.And:
			if(checkProperty())
			{
				for(int i = 0; i < conditions.Count;i++)
				{
					if(!conditions[i].checkComplete())
					{
						return false;
					}
				}
				return true;
			}
			return false;
		case Logic.Or:
			if(!checkProperty())
			{
				for(int i = 0; i < conditions.Count;i++)
				{
					if(conditions[i].checkComplete())
					{
						return true;
					}
				}
			}
			else
			{
				return true;
			}
			break;
		}
		return false;
	}

	private bool checkProperty()
	{
		bool result = false;
		float checkValue = 0;
		switch(conditionType)
		{
		case ConditionType.APRatio:
			checkValue = PVPEnvironment.getAPRatio();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.SoldierInRetreatCD:
			// Rounded up, so a remaining cooldown of 0.2 compares as 1.
			checkValue = Mathf.Ceil(PVPEnvironment.getRetreatCDTimer());
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.AngerPointOnGround:
			checkValue = Mathf.Ceil((float)PVPEnvironment.getAPOnGroundAmount());
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.FirstHouseType:
			checkValue = PVPEnvironment.getFirstHouseType();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.SecoundHouseType:
			checkValue = PVPEnvironment.getSecondHouseType();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.DionHp:
			checkValue = PVPEnvironment.getDionHpRatio();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.HouseHp:
			checkValue = PVPEnvironment.getFirstHouseHpRatio();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.SoldierHp:
			checkValue = PVPEnvironment.getSoldierHpRatio();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.SkillUseTime:
			checkValue = PVPEnvironment.getSkillUseTime();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.SoldierCount:
			checkValue = PVPEnvironment.getSoldierCount();
			result = comparisonCalculation(comparison, checkValue, conditionFloatValue);
			break;
		case ConditionType.FightHouseType:
			// With no fighting houses, Equal fails and every other comparison passes. Otherwise
			// Equal passes if any house matches, and the other comparisons must hold for each
			// house: configured 2 with NotEqual and types 1 then 2 gives false.
			List<PVPActor> houseList = PVPEnvironment.getFightingHouse();
			if(houseList.Count == 0)
			{
				result = comparison == enumComparison.Equal ? false : true;
			}
			for(int i = 0; i < houseList.Count;i++)
			{
				// The operands are reversed here: the configured value is compared against the
				// house type.
				result = comparisonCalculation(comparison, conditionFloatValue, ((PVPHouse)houseList[i]).houseInfo.type);
				if(comparison == enumComparison.Equal)
				{
					if(result)
						break;
				}
				else
				{
					if(!result)
						break;
				}
			}
			break;
		case ConditionType.SoldierSummonAmount:
			// The configured value is cast to int and passed to soldierAmount. Equal asks for a
			// nonzero amount, and any other comparison asks for zero.
			bool summoned = PVPEnvironment.soldierAmount((int)conditionFloatValue) == 0 ? false : true;
			result = comparison == enumComparison.Equal ? summoned : !summoned;
			break;
		case ConditionType.FirstHouseSkills:
			result = PVPEnvironment.checkSkillIsInFirstHouse((SpecialAttackType)conditionFloatValue);
			// For yes-or-no checks, Equal keeps the result and every other comparison inverts it.
			result = comparison == enumComparison.Equal ? result : !result;
			break;
		case ConditionType.FirstHouseSkillAttack:
			result = PVPEnvironment.checkFirstHouseAttackSkill((SpecialAttackType)conditionFloatValue);
			result = comparison == enumComparison.Equal ? result : !result;
			break;
		case ConditionType.DinoHaveBuff:
			result = PVPEnvironment.checkDinoHaveBuff(conditionStringValue);
			result = comparison == enumComparison.Equal ? result : !result;
			break;
		case ConditionType.HouseHaveBuff:
			result = PVPEnvironment.checkHouseHaveBuff(conditionStringValue);
			result = comparison == enumComparison.Equal ? result : !result;
			break;
		case ConditionType.SoldierHaveBuff:
			result = PVPEnvironment.checkSoldierHaveBuff(conditionStringValue);
			result = comparison == enumComparison.Equal ? result : !result;
			break;
        case ConditionType.SoldierInRetreat:
            result = PVPGameManager.getRuntime().pvpSoldierCreateManager.inRetreatType;
            result = comparison == enumComparison.Equal ? result : !result;
            break;
        default:
			// With no quantity to test, the node's own result is neutral: true under And, false
			// under Normal and Or, so only the children decide a group.
			result = logicType == Logic.And ? true : false;
			break;
		}
		if(id != -1)
		{
			Debug.Log("ID " + id + " check " + result);
		}
		return result;
	}
	
	/// <summary>
	/// Compares the first operand against the second. Callers pass the environment value first, so
	/// APRatio 0.3 with Greater and a configured 0.5 gives 0.3 &gt; 0.5, false.
	/// </summary>
	private bool comparisonCalculation(enumComparison comparison, float conditionValue, float checkValue)
	{
		bool result = false;
		switch (comparison)
		{
		case enumComparison.Equal:
			result = conditionValue == checkValue ? true : false;
			break;
		case enumComparison.Greater:
			result = conditionValue > checkValue ? true : false;
			break;
		case enumComparison.GreaterEqual:
			result = conditionValue >= checkValue ? true : false;
			break;
		case enumComparison.Less:
			result = conditionValue < checkValue ? true : false;
			break;
		case enumComparison.LessEqual:
			result = conditionValue <= checkValue ? true : false;
			break;
		case enumComparison.NotEqual:
			result = conditionValue == checkValue ? false : true;
			break;
		}
		return result;
	}

}
