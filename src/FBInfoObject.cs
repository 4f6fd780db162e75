/// <summary>
/// A Facebook user: the player or an invited friend.
/// </summary>
public class FBInfoObject
{
	public string photoURL;
}
