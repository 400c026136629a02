/*
 * Base component that runs the subclass's Init once, on the first OnEnable, then Late_OnEnable on
 * every enable and Late_OnDisable on every disable, each after the base call.
 */
using UnityEngine;

namespace LorvaTor
{
    public abstract class LateBehaviour : LifeCycleAttacher
    {
        protected abstract void Init();
        protected abstract void Late_OnEnable();
        protected abstract void Late_OnDisable();

        private bool m_IsInit;

        public override  void OnEnable()
        {
            base.OnEnable();

            if (m_IsInit == false)
            {
                m_IsInit = true;
                Init();
            }

            Late_OnEnable();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            Late_OnDisable();
        }
    }
}
