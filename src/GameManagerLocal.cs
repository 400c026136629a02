/*
 * Keeps two inspector-editable values in one global configuration asset, which Odin's GlobalConfig
 * loads from the LocalManagers resources folder.
 */
using LorvaTor;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

[GlobalConfig("Resources/LocalManagers", UseAsset = true)]
[CreateAssetMenu(menuName = "LocalManagers/" + nameof(GameManagerLocal))]
[HideMonoScript]
[HideReferenceObjectPicker]
public class GameManagerLocal : GlobalConfig<GameManagerLocal>
{
    public int Test1 = 3;
    public bool Test2 = true;
}
