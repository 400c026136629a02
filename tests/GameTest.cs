// Test helpers: start the game as the player does (its scenes, the engine loop, the real managers) and drive it
// by taps, keys and time.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using LorvaTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "arcade-tests-" + Guid.NewGuid().ToString("N"));

    protected static ManagersGlobal Global => Managers.Instance.Global;
    protected static GameManager Game => Global.Game;
    protected static LevelManager Level => Global.Level;
    protected static StorageData Data => Global.Storage.StorageData;
    protected static PlatformsManager Board => Game.Refs.PlatformManager;

    /// <summary>
    /// A new start of the app on this test's save folder, as a new process would make it.
    /// </summary>
    protected void Launch(float i_Seconds = 1)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic;
        typeof(StorageManagerBase).GetField("s_file", flags).SetValue(null, null);
        typeof(Singleton<LifeCycleManager>).GetField("applicationIsQuitting", flags).SetValue(null, false);
        typeof(Singleton<Managers>).GetField("applicationIsQuitting", flags).SetValue(null, false);
        ((System.Collections.Generic.Queue<Action>)typeof(DoOnMainThread).GetField("s_Actions", flags).GetValue(null)).Clear();
        RemoteSettingsManager.s_WasLastUpdatedFromServer = false;
        Player.Launch(SaveFolder);
        Wait(i_Seconds);
    }

    protected static void Wait(float i_Seconds) => Player.Wait(i_Seconds);

    protected static void Tap(string i_Name) => Assert.Equal("tapped " + i_Name, Player.Execute("tap " + i_Name));

    protected static void Key(string i_Name) => Player.Execute("key " + i_Name);

    /// <summary>
    /// Runs frames until the condition holds, for at most that much game time (and five seconds of real time, for
    /// what arrives from worker threads).
    /// </summary>
    protected static bool WaitUntil(Func<bool> i_Condition, float i_Seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        for (int frames = 0; !i_Condition(); frames++)
        {
            if (frames * Player.FrameTime > i_Seconds && watch.Elapsed.TotalSeconds > 5)
            {
                return false;
            }
            EngineHost.Frame(Player.FrameTime);
        }
        return true;
    }

    protected static GameObject Object(string i_Name) => EngineHost.AllGameObjects.First(go => go.name == i_Name);

    protected static T Find<T>(string i_Name) where T : Component => Object(i_Name).GetComponent<T>();

    protected static string Text(string i_Name) => Find<Text>(i_Name).text;

    protected static T Screen<T>() where T : MenuScreenBase => (T)Global.Menu.MenuScreensRefs.GetMenuScreen(typeof(T).Name);

    protected static bool IsShown(MenuScreenBase i_Screen) => i_Screen.gameObject.activeInHierarchy && i_Screen.CanvasGroup.gameObject.activeInHierarchy && i_Screen.IsVisible;

    /// <summary>
    /// The middle section lines up with that platform, either end towards it.
    /// </summary>
    protected static bool BridgeOn(int i_Platform)
    {
        float angle = Vector3.Angle(Board.MiddleSection.forward, Board.Platforms[i_Platform].transform.forward);
        return angle < 1 || angle > 179;
    }

    /// <summary>
    /// A designer setting: balls never explode, so every ball crossing the centre passes a gate.
    /// </summary>
    protected static void GodMode() => Game.IsGodMode = true;

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(SaveFolder))
        {
            Directory.Delete(SaveFolder, true);
        }
    }
}
