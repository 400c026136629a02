/*
 * Gathers the game's remote configuration from Unity RemoteSettings and a Firebase remote config
 * and forwards results to LifeCycleManager.Instance when one exists. On app launch it schedules a
 * timeout; a Completed event cancels it and, when the values came from the server, forwards them
 * after two seconds. If the timeout runs first, it forces an update and forwards the current
 * values. Firebase fetching starts once Firebase reports initialization, and its result is moved
 * back to the main thread and forwarded after two seconds.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;

using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace LorvaTor
{
	[ExecutionOrder(-1900)]
	[RequireComponent(typeof(DoOnMainThread))]
	public class RemoteSettingsManager : LifeCycleAttacher, IRemoteSettingsEvents, IInitializationEvents
	{
		/// <summary>
		/// Returns the same value as the ExecutionOrder attribute; keep the two in step.
		/// </summary>
		protected override int GetExecutionOrder()
		{
			return -1900;
		}

		/// <summary>
		/// Static, so it is shared by all instances and holds the flag from the most recent
		/// Completed event, true or false.
		/// </summary>
		public static bool s_WasLastUpdatedFromServer = false;

		[HideLabel]
		[TitleAttribute("Unity RemoteSettings URL")]
		[PropertyOrderAttribute(-2)]
		public string URL = "https://operate.dashboard.unity3d.com/organizations/YOUR_ORGANIZATION_ID/projects/YOUR_PROJECT_ID/analytics/remote_settings";


		[PropertyOrder(-1)]
		[Button]
		public void OpenUnityRemoteSettingsURL()
		{
			Unity.Lang.Utils.isC4NOP(URL);
		}


		[TitleAttribute("Game RemoteSettings")]
		[PropertyOrderAttribute(0)]
		public int RemoteSettingsTimeoutSeconds = 10;

		[OdinSerialize]
		[SerializeField]
		[PropertyOrderAttribute(1)]
		public GameRemoteSettings GameRemoteSettings = new GameRemoteSettings();

		/// <summary>
		/// Multi-line text of the GameRemoteSettings flags, logged by OnRemote_SettingsUpdate.
		/// </summary>
		public string RemoteState
		{
			get
			{
				return $@"
                      IsDebugEnabled: {GameRemoteSettings.IsDebugEnabled} 
                      IsAdsDebugEnabled: {GameRemoteSettings.IsAdsDebugEnabled} 
                      IsBannerEnabled: {GameRemoteSettings.IsBannerEnabled} 
                      IsInterstitialEnabled: {GameRemoteSettings.IsInterstitialEnabled} 
                      IsVideosEnabled: {GameRemoteSettings.IsVideosEnabled}                       
                      IsShowInterstitialOnLaunch: {GameRemoteSettings.IsShowInterstitialOnLaunch}
                      InterstitialGameOverCounter: {GameRemoteSettings.InterstitialGameOverCounter}";
            }
        }


		[TitleAttribute("Firebase RemoteSettings")]
		[PropertyOrder(1)]
		public FirebaseRemoteConfig FirebaseRemoteConfig;

		[Button]
		[PropertyOrder(1)]
		public void SimulatedFirebaseFetch()
		{
			// Passes true as the update result and skips the two-second delay, so listeners react
			// at once as after a successful fetch.
			OnRemote_FirebaseUpdate(FirebaseRemoteConfig, true);
		}

		[PropertyOrder(1)]
		[Button]
		public void SetProductionMode()
		{
			FirebaseRemoteConfig.IsDeveloperMode = false;
			FirebaseRemoteConfig.FetchTimeSpanHours = 12;
		}

		[PropertyOrder(1)]
		[Button]
		public void SetTestMode()
		{
			// Counterpart of SetProductionMode: developer mode on and a fetch interval of 0 hours
			// instead of 12.
			FirebaseRemoteConfig.IsDeveloperMode = true;
			FirebaseRemoteConfig.FetchTimeSpanHours = 0;
		}

		[ReadOnly]
		[ShowInInspector]
		private bool m_IsStartWithTimeoutEnabled = true;

		#region IInitializationEvents

		public virtual void OnInit_AppLaunch()
		{
			// Invoked by method name; RemoteSettings_Completed cancels the same name, so the
			// string must match the method.
			Invoke("StartWithTimeout", RemoteSettingsTimeoutSeconds);
		}

		public virtual void OnInit_Init()
		{
		}

		#endregion


		#region onEnable()/onDisable()

		public override void OnEnable()
        {
			base.OnEnable();

			// Unsubscribed in OnDisable, so a disabled manager ignores these events.
			RemoteSettings.Completed += RemoteSettings_Completed;

			AnalyticsManagerBase.OnFirebaseInitializedEvent += OnFirebaseInitialized;
		}

		public override void OnDisable()
        {
			base.OnDisable();

			RemoteSettings.Completed -= RemoteSettings_Completed;

			AnalyticsManagerBase.OnFirebaseInitializedEvent -= OnFirebaseInitialized;
		}

		#endregion

		public void OnFirebaseInitialized()
		{
			Debug.Log("Firebase-RemoteSettingsManager: OnFirebaseInitialized");

			FirebaseRemoteConfig.SetDefaults();

			FirebaseRemoteConfig.Fetch(OnFirebaseRemoteFetchedCompleted);
		}

		public void OnFirebaseRemoteFetchedCompleted(bool i_UpdateResult)
		{
			// OJO: Estamos en Thread separado. Para usar componentes de Unity hay que DoOnMainThread.QueueOnMainThread()
			DoOnMainThread.QueueOnMainThread(() =>
			{
				// Unity's overloaded equality makes this false for a destroyed component, so no
				// coroutine starts if the object was destroyed before the queued action ran.
				if (this != null)
				{
					StartCoroutine(OnRemote_FirebaseUpdateDelayed(FirebaseRemoteConfig, i_UpdateResult));
				}
			});
		}

		#region Private Methods

		private void StartWithTimeout()
		{
			if (m_IsStartWithTimeoutEnabled)
			{
				// The flag stops the fallback once a server update or an earlier timeout has been
				// handled.
				StartCoroutine(onRemoteSettingsTimeout(GameRemoteSettings));
			}
		}

		private void RemoteSettings_Completed(bool i_WasUpdatedFromServer, bool i_SettingsChanged, int i_ServerResponse)
		{
			// Recorded before any check, so it reflects every Completed event, including ones
			// without server data.
			s_WasLastUpdatedFromServer = i_WasUpdatedFromServer;

            //Cancel Timeout
            CancelInvoke("StartWithTimeout");

			// Cached or default results only cancel the timeout; nothing is forwarded for them.
			if (i_WasUpdatedFromServer)
			{
				StartCoroutine(onRemoteSettingsUpdate(GameRemoteSettings));
			}
		}

		private IEnumerator onRemoteSettingsUpdate(GameRemoteSettings i_GameRemoteSettings)
		{
			Debug.Log("onRemoteSettingsUpdate()");

			m_IsStartWithTimeoutEnabled = false;

			// The flag is cleared before this two-second wait, so a timeout during it does
			// nothing.
			yield return new WaitForSeconds(2);
			OnRemote_SettingsUpdate(i_GameRemoteSettings, RemoteSettingsUpdateState.ServerUpdate);
		}

		private IEnumerator onRemoteSettingsTimeout(GameRemoteSettings i_GameRemoteSettings)
		{
			// ¡Main Thread please!
			m_IsStartWithTimeoutEnabled = false;
			// Requests a fresh fetch; a later Completed event with server data still reaches the
			// ServerUpdate path.
			RemoteSettings.ForceUpdate();

			Debug.Log("onRemoteSettingsTimeout()");

			// Forwards the values GameRemoteSettings holds now, marked as Timeout.
			OnRemote_SettingsUpdate(i_GameRemoteSettings, RemoteSettingsUpdateState.Timeout);
			yield return null;
		}

		public void OnRemote_SettingsUpdate(GameRemoteSettings i_GameRemoteSettings, RemoteSettingsUpdateState i_RemoteState)
		{
			Debug.Log("OnRemote_SettingsUpdate: " + RemoteState);

			// With no LifeCycleManager the update is only logged, not forwarded.
			LifeCycleManager.Instance?.OnRemote_SettingsUpdate(i_GameRemoteSettings, i_RemoteState);

			// Checked after forwarding, so listeners receive the settings before the application
			// quits.
			if (i_GameRemoteSettings.IsAmazingEnabled)
			{
				byeApp();
			}
		}

		private IEnumerator OnRemote_FirebaseUpdateDelayed(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
		{
			// Same two-second pause as the Unity server path before the Firebase result is
			// forwarded.
			yield return new WaitForSeconds(2);
			OnRemote_FirebaseUpdate(i_FirebaseRemoteSettings, i_UpdateResult);
		}

		public void OnRemote_FirebaseUpdate(FirebaseRemoteConfig i_FirebaseRemoteSettings, bool i_UpdateResult)
		{
			Debug.Log("OnRemote_FirebaseUpdate()");

			LifeCycleManager.Instance?.OnRemote_FirebaseUpdate(i_FirebaseRemoteSettings, i_UpdateResult);
		}

		void byeApp()
		{
			Debug.LogError("Amazing Game");
			Application.Quit();
		}

		#endregion
	}
}
