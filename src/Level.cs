/*
 * Gives each level object a LevelData named after its GameObject.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public LevelData LevelData;

    private void Awake()
    {
        // Replaces any serialized LevelData at Awake.
        LevelData = new LevelData(name);
    }
}
