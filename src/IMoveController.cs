/// <summary>
/// What moves a battle actor.
/// </summary>
public interface IMoveController
{
}
