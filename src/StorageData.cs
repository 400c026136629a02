using System;

/// <summary>
/// The saved player data of this game; it adds nothing to StorageDataBase yet.
/// </summary>
[Serializable]
public class StorageData : StorageDataBase
{
}
