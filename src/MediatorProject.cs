using UnityEngine;
using UnityEngine.SceneManagement;
using LorvaTor;

/// <summary>
/// Restart reloads build index 0 in single mode, replacing every loaded scene.
/// </summary>
public class MediatorProject : IMediator
{
    public void RestartLevel()
    {
        SceneManager.LoadScene(0);
    }
}
