/*
 * Base for components that take part in the framework's life cycle. On enable it registers itself
 * with the LifeCycleManager singleton in each event list whose interface it implements, tagged
 * with its execution order, and on disable it removes itself again. It also exposes each global
 * manager as a property read from Managers.Instance on every access, so subclasses such as
 * GameManagerBase reach other managers without stored references.
 */
using UnityEngine;
using Sirenix.OdinInspector;


namespace LorvaTor
{
    /// <summary>
    /// This attribute is separate from GetExecutionOrder: it sits on the class, while the value
    /// registered with LifeCycleManager comes from the virtual method.
    /// </summary>
    [ExecutionOrder(-7000)]
    public abstract class LifeCycleAttacher : SerializedMonoBehaviour
    {
        /// <summary>
        /// Sent with every registration in OnEnable; subclasses override it to change their place,
        /// as GameManagerBase does with -2800.
        /// </summary>
        protected virtual int GetExecutionOrder() { return -250; }

        #region Managers Refs

        // Gets the scene management.
        protected GameSceneManager       GameSceneManager      { get { return Managers.Instance?.Global.Scene;          } }
        // Gets the input manager.
        protected InputManager           InputManager          { get { return Managers.Instance?.Global.Input;          } }
        // Gets the game manager.
        protected GameManager            GameManager           { get { return Managers.Instance?.Global.Game;           } }
        // Gets the level manager.
        protected LevelManager           LevelManager          { get { return Managers.Instance?.Global.Level;          } }
        // Gets the menu manager.
        protected MenuManager            MenuManager           { get { return Managers.Instance?.Global.Menu;           } }
        // Gets the hud manager.
        protected HUDManager             HUDManager            { get { return Managers.Instance?.Global.HUD;            } }
        // Gets the sound manager.
        protected SoundManager           SoundManager          { get { return Managers.Instance?.Global.Sound;          } }
        // Gets the storage manager.
        protected StorageManager         StorageManager        { get { return Managers.Instance?.Global.Storage;        } }
        // Gets the pool manager.
        protected PoolManager            PoolManager           { get { return Managers.Instance?.Global.Pool;           } }
        // Gets the ads mediation manager.
        protected AdsMediationManager    AdsMediationManager   { get { return Managers.Instance?.Global.Ads;            } }
        // Gets the social manager.
        protected SocialManager          SocialManager         { get { return Managers.Instance?.Global.Social;         } }
        // Gets the iap manager.
        protected iAPManager             iAPManager            { get { return Managers.Instance?.Global.InAppPurchase;  } }
        // Gets the notifications manager.
        protected NotificationsManager   NotificationsManager  { get { return Managers.Instance?.Global.Notifications;  } }
        // Gets the analytics manager.
        protected AnalyticsManager       AnalyticsManager      { get { return Managers.Instance?.Global.Analytics;      } }
        // Gets the remote settings manager.
        protected RemoteSettingsManager  RemoteSettingsManager { get { return Managers.Instance?.Global.RemoteSettings; } }

        #endregion

        /// <summary>
        /// Unity calls this each time the component becomes enabled, and it is virtual so
        /// subclasses can extend registration.
        /// </summary>
        public virtual void OnEnable()
        {
            // Registration happens on every enable, so a component that is disabled and enabled
            // again rejoins the lists.
            LifeCycleManager lifeCycleManager = Singleton<LifeCycleManager>.Instance;

            // A cast with as gives null for any interface this component does not implement, and
            // that null is what each IfNotNull call receives.
            lifeCycleManager.IInitializationEventsList.AddIfNotNull(this as IInitializationEvents, executionOrder: this.GetExecutionOrder());
            // Some lists also receive an affectedEvent type naming a manager base class; the
            // initialization, core loop, update, fixed update and ads lists do not.
            lifeCycleManager.ISceneEventsList.AddIfNotNull(this as ISceneEvents, affectedEvent: typeof(GameSceneManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.ICoreLoopEventsList.AddIfNotNull(this as ICoreLoopEvents, executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IUpdateEventsList.AddIfNotNull(this as IUpdateEvents, executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IFixedUpdateEventsList.AddIfNotNull(this as IFixedUpdateEvents, executionOrder: this.GetExecutionOrder());
            // The mouse and keyboard lists share InputManagerBase as their affectedEvent.
            lifeCycleManager.IMouseInputEventsList.AddIfNotNull(this as IMouseInputEvents, affectedEvent: typeof(InputManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IKeyboardInputEventsList.AddIfNotNull(this as IKeyboardInputEvents, affectedEvent: typeof(InputManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IStorageEventsList.AddIfNotNull(this as IStorageEvents, affectedEvent: typeof(StorageManagerBase), executionOrder: this.GetExecutionOrder());
            // GameManagerBase implements IGameLoopEvents, so it joins this list with its -2800
            // order.
            lifeCycleManager.IGameLoopEventsList.AddIfNotNull(this as IGameLoopEvents, affectedEvent: typeof(GameManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.ILevelEventsList.AddIfNotNull(this as ILevelEvents, affectedEvent: typeof(LevelManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.ISocialEventsList.AddIfNotNull(this as ISocialEvents, affectedEvent: typeof(SocialManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IMenuEventsList.AddIfNotNull(this as IMenuEvents, affectedEvent: typeof(MenuManagerBase), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IRemoteSettingsEventsList.AddIfNotNull(this as IRemoteSettingsEvents, affectedEvent: typeof(RemoteSettingsManager), executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IAdsEventsList.AddIfNotNull(this as IAdsEvents, executionOrder: this.GetExecutionOrder());
            lifeCycleManager.IAPEventsList.AddIfNotNull(this as IIAPEvents, affectedEvent: typeof(iAPManagerBase), executionOrder: this.GetExecutionOrder());
        }

        /// <summary>
        /// Runs when the component is disabled and undoes what OnEnable registered.
        /// </summary>
        public virtual void OnDisable()
        {
            // Without a LifeCycleManager instance there is nothing to unregister from, so
            // disabling does nothing in that case.
            if (Singleton<LifeCycleManager>.Instance == null)
            {
                return;
            }

            LifeCycleManager lifeCycleManager = Singleton<LifeCycleManager>.Instance;

            // Removal mirrors the registrations in OnEnable list by list, again casting with as.
            lifeCycleManager.IInitializationEventsList.RemoveIfNotNull(this as IInitializationEvents);
            lifeCycleManager.ISceneEventsList.RemoveIfNotNull(this as ISceneEvents);
            lifeCycleManager.ICoreLoopEventsList.RemoveIfNotNull(this as ICoreLoopEvents);
            lifeCycleManager.IUpdateEventsList.RemoveIfNotNull(this as IUpdateEvents);
            lifeCycleManager.IFixedUpdateEventsList.RemoveIfNotNull(this as IFixedUpdateEvents);
            lifeCycleManager.IMouseInputEventsList.RemoveIfNotNull(this as IMouseInputEvents);
            lifeCycleManager.IKeyboardInputEventsList.RemoveIfNotNull(this as IKeyboardInputEvents);
            lifeCycleManager.IStorageEventsList.RemoveIfNotNull(this as IStorageEvents);
            lifeCycleManager.IGameLoopEventsList.RemoveIfNotNull(this as IGameLoopEvents);
            lifeCycleManager.ILevelEventsList.RemoveIfNotNull(this as ILevelEvents);
            lifeCycleManager.ISocialEventsList.RemoveIfNotNull(this as ISocialEvents);
            lifeCycleManager.IMenuEventsList.RemoveIfNotNull(this as IMenuEvents);
            lifeCycleManager.IRemoteSettingsEventsList.RemoveIfNotNull(this as IRemoteSettingsEvents);
            lifeCycleManager.IAdsEventsList.RemoveIfNotNull(this as IAdsEvents);
            lifeCycleManager.IAPEventsList.RemoveIfNotNull(this as IIAPEvents);
        }
    }
}
