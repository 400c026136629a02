using LorvaTor;

/// <summary>
/// Adds nothing. All behaviour comes from PoolManagerBase.
/// </summary>
public class PoolManager : PoolManagerBase
{
}
