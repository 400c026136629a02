/*
 * Game-side level data, adding nothing to the shared base.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using UnityEngine;

public class LevelData : LevelDataBase
{
    public LevelData(string i_Name) : base(i_Name)
    {
    }
}
