/// <summary>
/// One side's piece in a battle (the dino, a soldier, a house). The combat is in no file, so
/// what it keeps stays as the battle starts.
/// </summary>
public class PVPActor
{
	public int type;
	public float hpRatio = 1f;
}
