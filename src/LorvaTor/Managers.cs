/*
 * Managers is a scene singleton that gathers references to every subsystem, which other code
 * reaches as Managers.Instance.Global.X. ManagersGlobal holds one serialized field per manager,
 * each marked NotNull. AnalyticsManager is a concrete subclass of AnalyticsManagerBase with an
 * execution order attribute.
 */
using System;
using UnityEngine;

namespace LorvaTor
{
	[Serializable]
	public class ManagersGlobal
	{
		[NotNull] public GameSceneManager Scene;

		[NotNull] public InputManager Input;

		[NotNull] public GameManager Game;

		[NotNull] public LevelManager Level;

		[NotNull] public MenuManager Menu;

		[NotNull] public HUDManager HUD;

		[NotNull] public SoundManager Sound;

		[NotNull] public StorageManager Storage;

		[NotNull] public PoolManager Pool;

		[NotNull] public AdsMediationManager Ads;

		[NotNull] public SocialManager Social;

		[NotNull] public iAPManager InAppPurchase;

		[NotNull] public NotificationsManager Notifications;

		[NotNull] public AnalyticsManager Analytics;

		[NotNull] public RemoteSettingsManager RemoteSettings;
	}

	public class Managers : Singleton<Managers>
	{
		public ManagersGlobal Global;
		public ManagersLocal Local;
		/// <summary>
		/// Resolved on every access, so it throws a NullReferenceException if Global, Menu or
		/// MenuScreensRefs is unset at that moment.
		/// </summary>
		public MessageBox MessageBox => Global.Menu.MenuScreensRefs.MessageBox;

		public WWWHelper WWWHelper;
	}
}

[ExecutionOrder(-1700)]
public class AnalyticsManager : LorvaTor.AnalyticsManagerBase
{
}
