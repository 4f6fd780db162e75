using UnityEngine;

/// <summary>
/// A skeleton animation that the engine does not tick: its owner ticks it with Update(float)
/// only while it is shown.
/// </summary>
public class SkeletonFixedAnimation : SkeletonAnimation
{
	public override void Update()
	{
	}
}
