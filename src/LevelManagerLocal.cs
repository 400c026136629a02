/*
 * Odin global-config asset, loaded from Resources/LocalManagers, holding a score and the level
 * list. ManagersLocal is an empty serializable class.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.Utilities;

[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[HideReferenceObjectPicker][HideMonoScript]
[CreateAssetMenu(menuName = "LocalManagers/LevelManagerLocal")]
public class LevelManagerLocal : GlobalConfig<LevelManagerLocal>
{
    // SERIALIZED STUFF
    [PropertyOrder(-10)][ReadOnly] public float Score;

    [Header("Levels")]
    public List<Level> Levels = new List<Level>();
}

[System.Serializable]
public class ManagersLocal
{
    
}
