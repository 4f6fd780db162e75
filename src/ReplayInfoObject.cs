using System.Collections.Generic;

/// <summary>
/// A battle to play again: the random seed it ran with and the presses it had.
/// </summary>
public class ReplayInfoObject
{
	public int randomSeed;
	public List<ButtonSaveInfo> buttonActionList = new List<ButtonSaveInfo>();
}
