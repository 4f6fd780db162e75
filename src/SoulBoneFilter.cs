using System;

/// <summary>
/// Lets through the soul bones of the given slots.
/// </summary>
public class SoulBoneFilter
{
	private SoulBonePosition[] positions;

	public SoulBoneFilter(params SoulBonePosition[] positions)
	{
		this.positions = positions;
	}

	public bool test(SoulBoneInfoObject bone)
	{
		return Array.IndexOf(positions, (SoulBonePosition)bone.slotID) >= 0;
	}
}
