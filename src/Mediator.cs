/// <summary>
/// Creates one MediatorSDK on first access and returns that same instance on every later call.
/// </summary>
public static class Mediator
{
    private static IMediator _Mediator;
    public static IMediator Instance
    {
        get
        {
            if (_Mediator == null)
            {
                _Mediator = new MediatorSDK();
            }
            return _Mediator;
        }
    }
}
