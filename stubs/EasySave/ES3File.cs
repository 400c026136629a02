// Stand-in for Easy Save 3 (ES3File, ES3Types): a key/value cache kept as JSON in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>A save file: values live in a cache until Sync writes the whole cache to the file.</summary>
public class ES3File
{
    private readonly string m_Path;
    private readonly Dictionary<string, JsonElement> m_Cache;

    /// <summary>Opens Application.persistentDataPath/fileName, reading it into the cache if it exists.</summary>
    public ES3File(string fileName)
    {
        m_Path = Path.Combine(Application.persistentDataPath, fileName);
        m_Cache = File.Exists(m_Path)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(m_Path))
            : new Dictionary<string, JsonElement>();
    }

    /// <summary>Serialises the value's public properties into the cache now.</summary>
    public void Save<T>(string key, T value)
    {
        m_Cache[key] = JsonSerializer.SerializeToElement(value);
    }

    public T Load<T>(string key, T defaultValue)
    {
        return m_Cache.TryGetValue(key, out JsonElement json) ? json.Deserialize<T>() : defaultValue;
    }

    /// <summary>Writes the whole cache to the file.</summary>
    public void Sync()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(m_Path));
        File.WriteAllText(m_Path, JsonSerializer.Serialize(m_Cache, new JsonSerializerOptions { WriteIndented = true }));
    }
}

namespace ES3Types
{
    /// <summary>Easy Save's per-type writers; none is needed here.</summary>
    internal static class ES3Type
    {
    }
}
