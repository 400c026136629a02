using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace LorvaTor
{
    /// <summary>
    /// Opens menu screens by name, keeps which are open (in opening order) and passes their open and
    /// close events on to the IMenuEvents listeners; Escape works the close control of the screen opened
    /// last, or asks whether to quit.
    /// </summary>
    public class MenuManagerBase : LifeCycleAttacher, IMenuEvents, IInitializationEvents
    {
        /// <summary>
        /// Set by the MenuScreensRefs of the main scene on Init.
        /// </summary>
        [ReadOnly]
        public MenuScreensRefs MenuScreensRefs;

        private readonly List<MenuScreenBase> m_OpenScreens = new List<MenuScreenBase>();

        #region Menu Screens

        public void OpenMenuScreen(string i_ScreenName)
        {
            MenuScreenBase menuScreen = MenuScreensRefs.GetMenuScreen(i_ScreenName);

            if (menuScreen == null)
            {
                Debug.LogErrorFormat("{0}-{1}(): no menu screen named {2}", name, nameof(OpenMenuScreen), i_ScreenName);
                return;
            }

            menuScreen.Open();
        }

        /// <summary>
        /// A screen hidden without being closed (a core loop reset) or unloaded with the main scene
        /// no longer counts as open.
        /// </summary>
        public virtual void EscapeButtonPressed()
        {
            m_OpenScreens.RemoveAll(menuScreen => menuScreen == null || !menuScreen.gameObject.activeInHierarchy);

            if (m_OpenScreens.Count > 0)
            {
                // Does what the screen's own close control does, once the screen takes input; a screen
                // without one (the continue offer) stays as it is.
                MenuScreenBase topScreen = m_OpenScreens[m_OpenScreens.Count - 1];
                Button closeControl = topScreen is MessageBox messageBox ? messageBox.No : topScreen.CloseButton;
                if (closeControl != null && closeControl.gameObject.activeInHierarchy && topScreen.CanvasGroup.interactable)
                {
                    closeControl.onClick.Invoke();
                }
                return;
            }

            // Pauses a game in play; closing the box by No or Escape resumes it.
            GameManager.OnQuitMenuOpen();
            MenuScreensRefs.MessageBox.Open("Do you want to quit?", MessageBox.Builder()
                .SetActiveButtons(eMessageBoxButtons.Yes | eMessageBoxButtons.No)
                .SetClosingButtons(eMessageBoxButtons.No)
                .SetYesButtonCallBack(() =>
                {
                    Application.Quit();
                })
                .SetOnCloseEndCallback(GameManager.OnQuitMenuClose));
        }

        #endregion

        #region IMenuEvents

        public virtual void OnMenu_ScreenOpenStart(MenuScreenBase i_MenuScreen)
        {
            // A screen opened again moves to the end, as the one opened last.
            m_OpenScreens.Remove(i_MenuScreen);
            m_OpenScreens.Add(i_MenuScreen);
            Singleton<LifeCycleManager>.Instance.OnMenu_ScreenOpenStart(i_MenuScreen);
        }

        public virtual void OnMenu_ScreenOpenEnd(MenuScreenBase i_MenuScreen)
        {
            Singleton<LifeCycleManager>.Instance.OnMenu_ScreenOpenEnd(i_MenuScreen);
        }

        public virtual void OnMenu_ScreenCloseStart(MenuScreenBase i_MenuScreen)
        {
            m_OpenScreens.Remove(i_MenuScreen);
            Singleton<LifeCycleManager>.Instance.OnMenu_ScreenCloseStart(i_MenuScreen);
        }

        public virtual void OnMenu_ScreenCloseEnd(MenuScreenBase i_MenuScreen)
        {
            Singleton<LifeCycleManager>.Instance.OnMenu_ScreenCloseEnd(i_MenuScreen);
        }

        #endregion

        #region IInitializationEvents

        public virtual void OnInit_AppLaunch()
        {
        }

        public virtual void OnInit_Init()
        {
        }

        #endregion
    }
}
