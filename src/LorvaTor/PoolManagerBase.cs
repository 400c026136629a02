namespace LorvaTor
{
    /// <summary>
    /// Base of the pool manager; it holds no pools yet.
    /// </summary>
    public class PoolManagerBase : LifeCycleAttacher
    {
    }
}
