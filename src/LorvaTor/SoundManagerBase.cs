using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// Plays sound effects through the AudioSource on the same object.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundManagerBase : LifeCycleAttacher
    {
        /// <summary>
        /// Silent while the player has muted the sound effects.
        /// </summary>
        public void PlaySFX(AudioClip i_Clip, float i_Volume)
        {
            if (StorageManager.StorageData.IsSFXMuted)
            {
                return;
            }

            GetComponent<AudioSource>().PlayOneShot(i_Clip, i_Volume);
        }
    }
}
