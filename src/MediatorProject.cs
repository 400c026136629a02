using UnityEngine;
using UnityEngine.SceneManagement;
using LorvaTor;

/// <summary>
/// Restart reloads build index 0 in single mode, replacing every loaded scene. Time scale is
/// restored, as in the scene manager's reload, since a paused game has it at 0.
/// </summary>
public class MediatorProject : IMediator
{
    public void RestartLevel()
    {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(0);
    }
}
