/// <summary>
/// The kinds of rune a rune screen lists.
/// </summary>
public class RuneFilter
{
	public RuneFilterType[] types;

	public RuneFilter(RuneFilterType[] types)
	{
		this.types = types;
	}
}
