/*
 * Base level manager. Score, high score and current level are properties backed by persisted
 * StorageData, and score and high score are mirrored into the LevelData sent with level events.
 * Core-loop awake, end and reset all call GlobalReset. Game start announces a level start and game
 * over a level fail. Each level event goes to LifeCycleManager with a LevelData whose id is the
 * stored current level, unless the caller passes its own object.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using Sirenix.Utilities;
using System;

namespace LorvaTor
{
    public class LevelManagerBase : LifeCycleAttacher, IGameLoopEvents, ILevelEvents, ICoreLoopEvents, IUpdateEvents, IFixedUpdateEvents
    {
        [Title("Levels")]
        public List<Level> Levels;
        [Obsolete]
        [ReadOnly]
        public int SelectedLevel;
        /// <summary>
        /// Level id given to the LevelData created before any level has been started.
        /// </summary>
        private const string k_DefaultNoLevelSet = "Unset";

        protected override int GetExecutionOrder() => -2600;

        #region Properties
        [ReadOnly]
        [Title("Global Score")]
        [ShowInInspector]
        [PropertyOrder(-5)]
        public int Score
        {
            get => StorageManager.StorageData.CurrentScore;
            set
            {
                // One assignment writes the value to storage and to the level data. The high score
                // is then raised only if exceeded: with high score 5, setting 6 makes it 6, while
                // setting 3 leaves it 5.
                StorageManager.StorageData.CurrentScore = m_LevelData.Score = value;
                if (StorageManager.StorageData.CurrentScore > HighScore)
                {
                    HighScore = Score;
                }
            }
        }

        [ReadOnly]
        [ShowInInspector]  
        [PropertyOrder(-4)]
        public int HighScore
        {
            get => StorageManager.StorageData.HighScore;
            // High score is mirrored into the level data the same way as the score.
            set => StorageManager.StorageData.HighScore = m_LevelData.HighScore = value;
        }

        [ReadOnly]
        [ShowInInspector]
        public int CurrentLevel
        {
            get => StorageManager.StorageData.CurrentLevel;
            // Unlike score, the current level is not copied into m_LevelData here. The level
            // events stamp it in with SetLevelId.
            set => StorageManager.StorageData.CurrentLevel = value;
        }

        #region Level Data
        [ReadOnly]
        [ShowInInspector]
        [Title("Level Data")]
        protected LevelData m_LevelData = new LevelData(k_DefaultNoLevelSet);
        #endregion
        #endregion

        #region Level Management
        /// <summary>
        /// Differs from GameReset only by also clearing SelectedLevel. Zeroing the score through
        /// the setter never lowers the high score.
        /// </summary>
        public virtual void GlobalReset()
        {
            SelectedLevel = 0;
            GameReset();
        }

        public virtual void GameReset()
        {
            Score = 0;
        }

        public virtual void SelectLevel(int i_Level)
        {
            SelectedLevel = i_Level;
            CurrentLevel = i_Level;
        }

        /// <summary>
        /// Returns Current Level
        /// </summary>
        public Level GetLevel()
        {
            // CurrentLevel must be a valid index into Levels, because List indexing throws
            // otherwise.
            return Levels[CurrentLevel];
        }

        /// <summary>
        /// Selects a level to be played
        /// </summary>
        public virtual void SetLevel(Level i_Level)
        {
            // FindIndex returns -1 when the level is not in the list, and that -1 is then stored
            // as both the selected and current level.
            SelectedLevel = CurrentLevel = Levels.FindIndex(level => level == i_Level);
        }

        public virtual void CheckLevelStatus() { }
        #endregion

        #region EventFlow
        #region Core Loop
        public virtual void OnCoreLoop_Awake()
        {
            GlobalReset();
        }

        public virtual void OnCoreLoop_Start() { }

        public virtual void OnCoreLoop_End()
        {
            GlobalReset();
        }

        public virtual void OnCoreLoop_Reset()
        {
            GlobalReset();
        }

        #endregion

        #region Update
        public virtual void OnUpdate_Update() { }
        #endregion

        #region Fixed Update
        public virtual void OnFixedUpdate_Update() { }
        #endregion

        #region Game Management
        public virtual void OnGame_ModeSelection(eGameMode i_GameMode) { }

        public virtual void OnGame_Start()
        {
            // No LevelData is passed, so the stored current level becomes the level id.
            OnLevel_Start();
        }

        public virtual void OnGame_Reset()
        {
            GameReset();
        }

        public virtual void OnGame_Pause() { }

        public virtual void OnGame_UnPause() { }

        public virtual void OnGame_Continue() { }

        public virtual void OnGame_OnGamePreOver() { }

        public virtual void OnGame_OnGameOver()
        {
            OnLevel_Fail();
        }
        #endregion

        #region Level Flow
        public virtual void OnLevel_Start(LevelData i_LevelData = null)
        {
            // The same branch appears in start, complete and fail: a supplied LevelData replaces
            // the held one, otherwise only the held object's id is refreshed from storage.
            if (i_LevelData != null)
            {
                m_LevelData = i_LevelData;
            }
            else
            {
                m_LevelData.SetLevelId(StorageManager.StorageData.CurrentLevel);
            }
            // LifeCycleManager is reached through its Instance property, so it must exist before
            // any level event fires.
            LifeCycleManager.Instance.OnLevel_Start(m_LevelData);
        }

        public virtual void OnLevel_Complete(LevelData i_LevelData = null)
        {
            if (i_LevelData != null)
            {
                m_LevelData = i_LevelData;
            }
            else
            {
                m_LevelData.SetLevelId(StorageManager.StorageData.CurrentLevel);
            }
            LifeCycleManager.Instance.OnLevel_Complete(m_LevelData);
        }

        public virtual void OnLevel_Fail(LevelData i_LevelData = null)
        {
            if (i_LevelData != null)
            {
                m_LevelData = i_LevelData;
            }
            else
            {
                m_LevelData.SetLevelId(StorageManager.StorageData.CurrentLevel);
            }
            LifeCycleManager.Instance.OnLevel_Fail(m_LevelData);
        }
        #endregion
        #endregion
    }
}
