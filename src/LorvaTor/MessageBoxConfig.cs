/*
 * Holds plain state with no logic. The constructor fixes both button sets, field initializers give
 * the look its defaults, and every setter changes this same instance in place. A config reused for
 * two messages therefore carries the first call's changes into the second.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace LorvaTor
{
    /// <summary>
    /// What one message shows: its buttons, which of them close the box, their callbacks, and how
    /// the box looks. The setters return the config, so a call can chain them after
    /// MessageBox.Builder().
    /// </summary>
    public class MessageBoxConfig
    {
        /// <summary>
        /// ClosingButtons names which of the shown buttons also close the box. For example, Yes |
        /// No may be shown with only No closing.
        /// </summary>
        public eMessageBoxButtons ActiveButtons;
        public eMessageBoxButtons ClosingButtons;

        public UnityAction OkButtonCallBack;
        public UnityAction YesButtonCallBack;
        public UnityAction NoButtonCallBack;
        public UnityAction NextButtonCallBack;

        public bool IsAnimateIn = true;
        public bool IsAnimateOut = true;
        public bool IsBgModalActive = true;
        /// <summary>
        /// A Size of 1 and a zero LocalPosition are what a message gets when these are not set.
        /// </summary>
        public float Size = 1f;
        public Vector2 LocalPosition;

        public Action OnOpenStartCallback;
        public Action OnOpenEndCallback;
        public Action OnCloseStartCallback;
        public Action OnCloseEndCallback;

        public MessageBoxConfig(eMessageBoxButtons i_ActiveButtons, eMessageBoxButtons i_ClosingButtons)
        {
            ActiveButtons = i_ActiveButtons;
            ClosingButtons = i_ClosingButtons;
        }

        public MessageBoxConfig SetActiveButtons(eMessageBoxButtons i_ActiveButtons)
        {
            ActiveButtons = i_ActiveButtons;
            return this;
        }

        public MessageBoxConfig SetClosingButtons(eMessageBoxButtons i_ClosingButtons)
        {
            ClosingButtons = i_ClosingButtons;
            return this;
        }

        public MessageBoxConfig SetYesButtonCallBack(UnityAction i_Callback)
        {
            YesButtonCallBack = i_Callback;
            return this;
        }

        public MessageBoxConfig SetOnCloseEndCallback(Action i_Callback)
        {
            OnCloseEndCallback = i_Callback;
            return this;
        }

        /// <summary>
        /// Flips rather than sets, so calling it twice brings the modal background back on.
        /// </summary>
        public MessageBoxConfig ToggleBgModal()
        {
            IsBgModalActive = !IsBgModalActive;
            return this;
        }
    }
}
