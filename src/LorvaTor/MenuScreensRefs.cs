using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace LorvaTor
{
    /// <summary>
    /// Scene-side holder of the menu screens and the message box; registers itself on the menu
    /// manager on Init, as HUDRefs does on the HUD manager.
    /// </summary>
    public class MenuScreensRefs : LifeCycleAttacher, IInitializationEvents
    {
        [NotNull]
        public List<MenuScreenBase> MenuScreens = new List<MenuScreenBase>();

        [NotNull]
        public MessageBox MessageBox;

        protected override int GetExecutionOrder()
        {
            return -400;
        }

        /// <summary>
        /// The screen whose GameObject has that name, or null.
        /// </summary>
        public MenuScreenBase GetMenuScreen(string i_ScreenName)
        {
            return MenuScreens.Find(menuScreen => menuScreen.name == i_ScreenName);
        }

        public virtual void OnInit_AppLaunch()
        {
        }

        public virtual void OnInit_Init()
        {
            MenuManager.MenuScreensRefs = this;
        }
    }
}
