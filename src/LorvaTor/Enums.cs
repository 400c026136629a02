using System;

namespace LorvaTor
{
    /// <summary>
    /// State of the game loop, kept by GameManagerBase.
    /// </summary>
    public enum eGameState
    {
        Idle,
        Playing,
        Paused,
        QuitMenuOpened,
        IsReloading,
        GamePreOver,
        GameOver,
        Finished
    }

    public enum eGameMode
    {
        Normal
    }

    /// <summary>
    /// Up comes first: InputManagerBase compares the state with its default.
    /// </summary>
    public enum eMouseState
    {
        Up,
        Down
    }

    public enum eSocialPlatform
    {
        Facebook,
        GameCenter,
        GooglePlay
    }

    public enum ePoolType
    {
        None
    }

    /// <summary>
    /// Buttons of the message box; combined as flags for the active and the closing buttons.
    /// </summary>
    [Flags]
    public enum eMessageBoxButtons
    {
        Ok = 1,
        Yes = 2,
        No = 4,
        Next = 8
    }

    /// <summary>
    /// Why remote settings were reported: data from the server, or the defaults after the timeout.
    /// </summary>
    public enum RemoteSettingsUpdateState
    {
        ServerUpdate,
        Timeout
    }
}
