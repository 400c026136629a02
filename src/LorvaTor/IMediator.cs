/// <summary>
/// Restarts the level; Mediator.Instance picks the implementation.
/// </summary>
public interface IMediator
{
    void RestartLevel();
}
