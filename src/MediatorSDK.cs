/*
 * Restarts the level by reloading the main scene through the global scene manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LorvaTor;

public class MediatorSDK : IMediator
{
    public void RestartLevel()
    {
        Singleton<Managers>.Instance.Global.Scene.ReloadMainScene();
    }
}
