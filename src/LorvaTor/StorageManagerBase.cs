/*
 * Keeps one StorageData object in an Easy Save file through a static ES3File shared by all
 * instances. The data is loaded lazily on the first read of StorageData, and loading subscribes to
 * its change event. Changes are debounced over Update frames, then forwarded to LifeCycleManager.
 * Saving runs at core loop end, on pause and on quit, but only after LifeCycleManager exists and
 * reports IsInit.
 */
using System.IO;
using ES3Types;
using Sirenix.OdinInspector;
using Unity.Lang;
using UnityEngine;

namespace LorvaTor
{
    public class StorageManagerBase : LifeCycleAttacher, IGameLoopEvents, IStorageEvents, ICoreLoopEvents, IInitializationEvents, IUpdateEvents
    {
        private const string s_FileName = "SavedGame.es3";

        /// <summary>
        /// Created by whichever of Save or Load runs first and reused afterwards.
        /// </summary>
        private static ES3File s_file;

        [ShowInInspector]
        [ReadOnly]
        public StorageData StorageData
        {
            get
            {
                // Lazy load: the first read pulls the data from disk; Load hooks the change handler.
                if (m_StorageData == null)
                {
                    Load();
                }

                return m_StorageData;
            }
            // Assigning through this setter does not subscribe to onDataValueChanged; only Load
            // does.
            set => m_StorageData = value;
        }

        /// <summary>
        /// Starts at 2, so one notification fires on the second Update even before any change.
        /// </summary>
        private int m_DataValueChangedWaitFrames = 2;
        private int m_OnDataValueChangedCalls;

        private StorageData m_StorageData;

        protected override int GetExecutionOrder()
        {
            return -3000;
        }

        /// <summary>
        /// Each change restarts the two-frame countdown, so a burst yields one notification. For
        /// example, changes in three consecutive frames keep resetting it to 2, and
        /// OnStorage_DataValueChanged runs two Updates after the last one.
        /// </summary>
        private void onDataValueChanged()
        {
            m_OnDataValueChangedCalls++;
            m_DataValueChangedWaitFrames = 2;
        }

        public virtual void OnCoreLoop_Awake()
        {
        }

        public virtual void OnCoreLoop_Start()
        {
        }

        public virtual void OnCoreLoop_End()
        {
            Save();
        }

        public virtual void OnCoreLoop_Reset()
        {
        }

        public virtual void OnUpdate_Update()
        {
            if (m_DataValueChangedWaitFrames > 0)
            {
                m_DataValueChangedWaitFrames--;
                if (m_DataValueChangedWaitFrames == 0)
                {
                    m_OnDataValueChangedCalls = 0;
                    OnStorage_DataValueChanged();
                }
            }
        }

        private void OnApplicationPause(bool i_Pause)
        {
            if (i_Pause)
            {
                Save();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        [Button]
        [BoxGroup("Debug")]
        protected void Save()
        {
            // Without an initialised LifeCycleManager nothing is written, so a pause or quit
            // before init leaves the file untouched.
            if (Singleton<LifeCycleManager>.Instance == null || !Singleton<LifeCycleManager>.Instance.IsInit)
            {
                return;
            }

            if (s_file == null)
            {
                s_file = new ES3File(s_FileName);
            }

            // Save puts the object into the ES3File cache; Sync writes that cache to disk.
            s_file.Save("GameData", StorageData);
            s_file.Sync();
        }

        [BoxGroup("Debug")]
        [Button]
        protected void Load()
        {
            if (s_file == null)
            {
                s_file = new ES3File(s_FileName);
            }

            // An absent key, as on first launch, yields a new StorageData.
            StorageData = s_file.Load("GameData", new StorageData());
            m_StorageData.onDataValueChanged += onDataValueChanged;
        }

        [Button]
        [BoxGroup("Easy Save Shortcuts")]
        public void OpenApplicationPath()
        {
            Unity.Lang.Utils.isC4NOP(Application.persistentDataPath);
        }

        [BoxGroup("Easy Save Shortcuts")]
        [Button]
        public void ClearData()
        {
            // File.Delete does nothing when the file is absent.
            File.Delete(Path.Combine(Application.persistentDataPath, s_FileName));
        }


        #region Life Cycle Calls

        public virtual void OnInit_AppLaunch()
        {
            // Reading StorageData loads it first if nothing was loaded yet, so the count continues
            // from the saved value.
            StorageData.GameLaunch++;
        }
        

        public virtual void OnInit_Init()
        {
        }

        public virtual void OnGame_ModeSelection(eGameMode i_GameMode)
        {
        }

        public virtual void OnGame_Start()
        {
        }

        public virtual void OnGame_Reset()
        {
        }

        public virtual void OnGame_Pause()
        {
        }

        public virtual void OnGame_UnPause()
        {
        }

        public virtual void OnGame_Continue()
        {
        }

        public virtual void OnGame_OnGamePreOver()
        {
        }

        public virtual void OnGame_OnGameOver()
        {
        }

        public virtual void OnStorage_DataValueChanged()
        {
            // Checking the field avoids the getter, which would load from disk while notifying.
            if (m_StorageData != null)
            {
                OnStorage_DataValueChanged(m_StorageData);
            }
        }

        public virtual void OnStorage_DataValueChanged(StorageData i_StorageData)
        {
            if (Singleton<LifeCycleManager>.Instance != null)
            {
                Singleton<LifeCycleManager>.Instance.OnStorage_DataValueChanged(StorageData);
            }
        }

        #endregion
    }
}
