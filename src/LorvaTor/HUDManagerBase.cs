/*
 * Base HUD component that holds the HUD references and shows or hides the whole HUD by toggling
 * its parent object. It provides empty virtual handlers for initialization, core-loop, update and
 * fixed-update events for subclasses to override. It reports an execution order of -2000.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace LorvaTor
{

    public class HUDManagerBase : LifeCycleAttacher, ICoreLoopEvents, IInitializationEvents, IUpdateEvents, IFixedUpdateEvents
    {

        [ReadOnly]
        public HUDRefs HUDRefs;

        protected override int GetExecutionOrder() => -2000;

        public virtual void Show()
        {
            // Toggling HUDParent turns every HUD element under it on or off together.
            HUDRefs.HUDParent.gameObject.SetActive(true);
        }
        public virtual void Hide()
        {
            HUDRefs.HUDParent.gameObject.SetActive(false);
        }
        #region Event Flow
        #region Initialization
        public virtual void OnInit_AppLaunch() { }

        public virtual void OnInit_Init() { }
        #endregion

        #region Core Loop
        public virtual void OnCoreLoop_Awake() { }

        public virtual void OnCoreLoop_Start() { }

        public virtual void OnCoreLoop_End() { }

        public virtual void OnCoreLoop_Reset() { }
        #endregion

        #region Update
        public virtual void OnUpdate_Update() { }
        #endregion

        #region Fixed Update
        public virtual void OnFixedUpdate_Update() { }
        #endregion
        #endregion 
    }
}
