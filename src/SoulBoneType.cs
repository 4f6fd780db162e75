/// <summary>
/// What a soul bone effect raises.
/// </summary>
public enum SoulBoneType
{
	stableATk,
	stableDefend,
	stableHP,
	percentATK,
	percentDefend,
	percentHP,
	criticalHit,
	critivalHitDamage,
	cure,
	focusEnergy,
	special
}
