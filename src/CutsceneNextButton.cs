/// <summary>
/// The button that moves a cutscene on.
/// </summary>
public class CutsceneNextButton : UIIcon
{
	public void initialize()
	{
		UIEventListener.get(gameObject);
	}
}
