// Stand-in for Odin's GlobalConfig<T> (Sirenix.Utilities; global here, as its users have no using): a config asset found by type.
using UnityEngine;

/// <summary>A config asset: the one in Resources named like the type, else a fresh instance.</summary>
public class GlobalConfig<T> : ScriptableObject where T : GlobalConfig<T>
{
    private static T s_Instance;

    static GlobalConfig()
    {
        EngineHost.Resetting += () => s_Instance = null;
    }

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = Resources.Load<T>(typeof(T).Name);
                if (s_Instance == null)
                {
                    s_Instance = ScriptableObject.CreateInstance<T>();
                }
            }
            return s_Instance;
        }
    }
}
