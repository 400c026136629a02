/*
 * Global config asset, stored under Resources/LocalManagers and creatable from the asset menu,
 * that holds the UI click sound clip.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using LorvaTor;

[CreateAssetMenu(menuName = "LocalManagers/SoundManagerLocal")]
[GlobalConfig("Resources/LocalManagers", UseAsset = true), HideReferenceObjectPicker, HideMonoScript]
public class SoundManagerLocal : GlobalConfig<SoundManagerLocal>
{
    [Header("Clips"), NotNull]
    public AudioClip UIClickSFX;
}
