/*
 * Passes each IGameLoopEvents call unchanged to Managers.Instance.Global.Game and reports that
 * interface's methods through EventMethods for the ButtonBehaviour base. OnGame_OnGamePreOver is
 * the only virtual relay, so a subclass can replace or extend just that step.
 */
using System.Reflection;
using LorvaTor;
using UnityEngine;

public class GameLoopEventsBehaviour : ButtonBehaviour, IGameLoopEvents
{
    protected override MethodInfo[] EventMethods
    {
        get { return typeof(IGameLoopEvents).GetMethods(); }
    }

    public void OnGame_Continue()
    {
        Managers.Instance.Global.Game.OnGame_Continue();
    }

    /// <summary>
    /// The mode is passed through as given, with no check here.
    /// </summary>
    public void OnGame_ModeSelection(eGameMode i_GameMode)
    {
        Managers.Instance.Global.Game.OnGame_ModeSelection(i_GameMode);
    }

    public virtual void OnGame_OnGamePreOver()
    {
        Managers.Instance.Global.Game.OnGame_OnGamePreOver();
    }

    public void OnGame_OnGameOver()
    {
        Managers.Instance.Global.Game.OnGame_OnGameOver();
    }

    public void OnGame_Pause()
    {
        Managers.Instance.Global.Game.OnGame_Pause();
    }

    public void OnGame_UnPause()
    {
        Managers.Instance.Global.Game.OnGame_UnPause();
    }

    public void OnGame_Reset()
    {
        Managers.Instance.Global.Game.OnGame_Reset();
    }

    public void OnGame_Start()
    {
        Managers.Instance.Global.Game.OnGame_Start();
    }
}
