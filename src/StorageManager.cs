/// <summary>
/// Adds nothing; all behaviour comes from StorageManagerBase.
/// </summary>
public class StorageManager : LorvaTor.StorageManagerBase
{
}
