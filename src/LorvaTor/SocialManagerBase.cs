/*
 * Gives a social-platform manager empty virtual hooks for login, logout and each initialisation,
 * game-loop and social event it implements, so a subclass overrides only the ones it needs and the
 * rest do nothing.
 */
namespace LorvaTor
{
    using UnityEngine;

    public class SocialManagerBase : LifeCycleAttacher, IInitializationEvents, IGameLoopEvents, ISocialEvents
    {
        /// <summary>
        /// Uses order -2400, compared with -1 for the scene manager.
        /// </summary>
        protected override int GetExecutionOrder() { return -2400; }

        virtual public void Login(eSocialPlatform i_SocialPlatform){ }

        virtual public void Logout() { }

        #region IGameLoopEvents

        virtual public void OnGame_ModeSelection(eGameMode i_GameMode) { }

        virtual public void OnGame_Start() { }

        virtual public void OnGame_Reset() { }

        virtual public void OnGame_Pause() { }

        virtual public void OnGame_UnPause() { }

        virtual public void OnGame_Continue() { }

        virtual public void OnGame_OnGamePreOver() { }

        virtual public void OnGame_OnGameOver() { }

        #endregion

        #region ISocialEvents

        virtual public void OnSocial_FacebookLogin() { }

        virtual public void OnSocial_GameCenterLogin() { }

        virtual public void OnSocial_GooglePlayLogin() { }

        #endregion


        #region IInitializationEvents

        virtual public void OnInit_AppLaunch() { }

        virtual public void OnInit_Init() { }

        #endregion
         
    }
}
