/// <summary>
/// The slot a soul bone fits in (the server's slot).
/// </summary>
public enum SoulBonePosition
{
	skull,
	rightClaw,
	leftClaw,
	rightFemur,
	leftFemur,
	tail
}
