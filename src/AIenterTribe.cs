/// <summary>
/// The behaviour of a newcomer entering the tribe; vipSequenceSize counts the VIP arrivals
/// still to come.
/// </summary>
public class AIenterTribe
{
	public int vipSequenceSize;
}
