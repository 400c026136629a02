using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// An object that can blow up (playing its particles, if it has any) and be made whole again.
    /// </summary>
    public class ExplodingObjectBase : MonoBehaviour
    {
        public bool IsExploded { get; private set; }

        public virtual void Explode(Vector3 i_Center)
        {
            IsExploded = true;

            ParticleSystem particles = GetComponentInChildren<ParticleSystem>();
            if (particles != null)
            {
                particles.Play();
            }
        }

        public virtual void ResetObject()
        {
            IsExploded = false;
        }
    }
}
