/*
 * Shows one modal message at a time, with its text, up to four buttons and per-message settings
 * held in a MessageBoxConfig that Builder starts. Open(message, config) runs OpenCoroutine on the
 * screens' holder. That coroutine waits until m_IsAvailable is true, claims the box, stores the
 * config, applies the background, size and position, wires the buttons, and then plays the open
 * tween. A closing button's listener calls Close, and when the close tween ends the box is
 * deactivated, freed for the next waiting message and stripped of all button listeners. Open and
 * Close share the m_isAnimating guard and both read CurrentMessageBoxConfig, so a config must be
 * set before either runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.Events;

namespace LorvaTor
{
    public class MessageBox : MenuScreenBase
    {
        /// <summary>
        /// True while no message holds the box. OpenCoroutine waits on it, and an animated SetSize
        /// also clears it until its tween ends.
        /// </summary>
        [ReadOnly, ShowInInspector]
        private bool m_IsAvailable = true;

        /// <summary>
        /// Set while an open or close tween runs, so a second Open or Close in that time is
        /// ignored. The open and close end callbacks clear it.
        /// </summary>
        private bool m_isAnimating;

        [Header("References")]
        [NotNull, ReadOnly]
        public Text MessageText;

        [NotNull, ReadOnly] public Image Background;
        /// <summary>
        /// Size and Position feed only the debug buttons below.
        /// </summary>
        [BoxGroup("Debug")]
        public float Size = 1f;

        [BoxGroup("Debug")]
        public Vector2 Position = Vector2.zero;

        [Header("Callbacks")]
        [NotNull, ReadOnly]
        public Button Ok;
        [NotNull, ReadOnly]
        public Button Yes;
        [NotNull, ReadOnly]
        public Button No;
        [NotNull, ReadOnly]
        public Button Next;
        private Button[] _Buttons;
        [ReadOnly ,ShowInInspector]
        private MessageBoxConfig CurrentMessageBoxConfig;

        protected override int GetExecutionOrder() { return -2098; }

        /// <summary>
        /// Lazy cache of the four buttons, used by clearAllListeners. It is rebuilt when null or
        /// empty, and it can hold null entries if a reference is missing.
        /// </summary>
        private Button[] m_Buttons
        {
            get
            {
                if (_Buttons == null || _Buttons.Length == 0)
                {
                    _Buttons = new Button[] { Ok, Yes, No, Next };

                }

                return _Buttons;
            }
        }

        /// <summary>
        /// Finds the parts by child name under the canvas group, so a renamed child leaves its
        /// field null. The background image sits on the canvas group's own object.
        /// </summary>
        protected override void SetRefs()
        {
            base.SetRefs();
            Background = CanvasGroup.GetComponent<Image>();
            MessageText = CanvasGroup.transform.FindDeepChild<Text>("Message Text");
            Ok = CanvasGroup.transform.FindDeepChild<Button>("Ok Button");
            Yes = CanvasGroup.transform.FindDeepChild<Button>("Yes Button");
            No = CanvasGroup.transform.FindDeepChild<Button>("No Button");
            Next = CanvasGroup.transform.FindDeepChild<Button>("Next Button");
        }

        /// <summary>
        /// Reads CurrentMessageBoxConfig, so it needs a config set by OpenCoroutine first. With
        /// IsAnimateIn false both durations are 0, and the box snaps to full alpha and OpenedSize.
        /// OnScreenOpenEnd runs when the size tween ends and clears the guard.
        /// </summary>
        public override void Open()
        {
            if (m_isAnimating)
                return;
            m_isAnimating = true;
            OnScreenOpenStart();
            CanvasGroup.gameObject.SetActive(true);
            AnimateCanvasGroupAlpha(1, CurrentMessageBoxConfig.IsAnimateIn ? GroupAnimationInDuration : 0, GroupEaseIn);
            AnimateScreenSize(OpenedSize, CurrentMessageBoxConfig.IsAnimateIn ? ScreenAnimationInDuration : 0, ScreenEaseIn, OnScreenOpenEnd);
        }

        protected override void OnScreenOpenStart()
        {
            base.OnScreenOpenStart();
            CurrentMessageBoxConfig.OnOpenStartCallback.InvokeSafe();
        }

        protected override void OnScreenOpenEnd()
        {
            base.OnScreenOpenEnd();
            CurrentMessageBoxConfig.OnOpenEndCallback.InvokeSafe();
            m_isAnimating = false;
        }

        public override void Close()
        {
            if (m_isAnimating)
                return;
            m_isAnimating = true;
            OnScreenCloseStart();
            // Interaction is turned off first so no button can fire again during the fade out.
            CanvasGroup.interactable = false;
            AnimateCanvasGroupAlpha(0, CurrentMessageBoxConfig.IsAnimateOut ? GroupAnimationOutDuration : 0, GroupEaseOut);
            // Scaling to zero ends in OnScreenCloseEnd, which frees the box.
            AnimateScreenSize(Vector3.zero, CurrentMessageBoxConfig.IsAnimateOut ? ScreenAnimationOutDuration : 0, ScreenEaseOut, OnScreenCloseEnd);
        }

        protected override void OnScreenCloseStart()
        {
            base.OnScreenCloseStart();
            CurrentMessageBoxConfig.OnCloseStartCallback.InvokeSafe();
        }

        protected override void OnScreenCloseEnd()
        {
            base.OnScreenCloseEnd();
            gameObject.SetActive(false);
            m_IsAvailable = true;
            m_isAnimating = false;
            clearAllListeners();
            // Runs last, when the box is already free, not animating and stripped of listeners. A
            // callback that opens another message therefore starts it at once, and its new
            // listeners are not wiped.
            CurrentMessageBoxConfig.OnCloseEndCallback.InvokeSafe();
        }

        /// <summary>
        /// A core-loop reset hides the box without closing it, so it is freed for the next message.
        /// </summary>
        public override void OnCoreLoop_Reset()
        {
            base.OnCoreLoop_Reset();
            m_IsAvailable = true;
            m_isAnimating = false;
        }

        /// <summary>
        /// This initializes all required parameters needet to open the message box
        /// </summary>
        public static MessageBoxConfig Builder()
        {
            // Ok is the only shown button and all four are closing buttons, so by default any
            // shown button also closes the box.
            return new MessageBoxConfig(eMessageBoxButtons.Ok, (eMessageBoxButtons.Ok | eMessageBoxButtons.Yes | eMessageBoxButtons.No | eMessageBoxButtons.Next));
        }
        /// <summary>
        /// The default settings for the message box
        /// | OK Button
        /// </summary>
        public void Open(string i_Message)
        {
            Open(i_Message, Builder());
        }

        /// <summary>
        /// This gets called to Open the message box
        /// </summary>
        /// <param name="i_Message">The message you want to be displayed</param>
        /// <requires>Call Builder() to get the message box config parms</requires>
        public void Open(string i_Message, MessageBoxConfig i_MessageBoxConfig)
        {
            // The wait runs on the screens' holder, which stays active: a close deactivates the box,
            // and that would stop the opens still waiting.
            gameObject.SetActive(true);
            StopCoroutine("OpenCoroutine");
            MenuManager.MenuScreensRefs.StartCoroutine(OpenCoroutine(i_Message, i_MessageBoxConfig));
        }

        public IEnumerator OpenCoroutine(string i_Message, MessageBoxConfig i_MessageBoxConfig)
        {
            if (!m_IsAvailable)
            {
                // Several opens can wait here at once; whichever resumes first while the flag is
                // true claims the box.
                yield return new WaitUntil(() => m_IsAvailable == true);
            }

            // Claim the box before filling it, so other waiting opens keep waiting, and show it again
            // after the last close.
            m_IsAvailable = false;
            gameObject.SetActive(true);

            MessageText.text = i_Message;
            // Stored before SetButtons and Open, which read it, and kept after the close so the
            // close callbacks can still reach it.
            CurrentMessageBoxConfig = i_MessageBoxConfig;
            SetMessageBoxExtras(i_MessageBoxConfig);
            SetButtons(i_MessageBoxConfig);
            Open();
        }

        public void SetMessageBoxExtras(MessageBoxConfig i_MessageBoxConfig)
        {
            SetBgModalActive(i_MessageBoxConfig.IsBgModalActive);
            SetSize(i_MessageBoxConfig.Size);
            SetPosition(i_MessageBoxConfig.LocalPosition);
        }

        public void SetBgModalActive(bool i_Active)
        {
            Background.enabled = i_Active;
        }

        /// <summary>
        /// Clears every button first so no callback of the earlier message stays attached. A
        /// non-empty i_Message replaces the text; an empty one keeps it.
        /// </summary>
        public void SetButtons(MessageBoxConfig i_MessageBoxConfig, string i_Message = "")
        {
            if (i_Message != "")
                MessageText.text = i_Message;
            clearAllListeners();
            addListener(Ok, i_MessageBoxConfig.OkButtonCallBack, eMessageBoxButtons.Ok, i_MessageBoxConfig);
            addListener(Yes, i_MessageBoxConfig.YesButtonCallBack, eMessageBoxButtons.Yes, i_MessageBoxConfig);
            addListener(No, i_MessageBoxConfig.NoButtonCallBack, eMessageBoxButtons.No, i_MessageBoxConfig);
            addListener(Next, i_MessageBoxConfig.NextButtonCallBack, eMessageBoxButtons.Next, i_MessageBoxConfig);

        }

        /// <summary>
        /// The caller's callback is added first, ahead of the Close listener. A button counts as
        /// part of a set only if its flag bit is in the mask. For example, with ActiveButtons
        /// No|Yes and ClosingButtons No, both are shown: Yes runs only its callback and leaves the
        /// box open, while No also closes it.
        /// </summary>
        private void addListener(Button i_Button, UnityEngine.Events.UnityAction i_ButtonCallback, eMessageBoxButtons i_ButtonType, MessageBoxConfig i_MessageBoxConfig)
        {
            i_Button.AddListener(i_ButtonCallback);
            if ((i_MessageBoxConfig.ClosingButtons & i_ButtonType) == i_ButtonType)
            {
                i_Button.AddListener(() =>
                {
                    Close();
                });
                i_Button.AddListener(() =>
                {
                    // Strips the button once it has closed the box, so a later click does nothing
                    // until the next SetButtons.
                    i_Button.onClick.RemoveAllListeners();
                });
            }
            // The button is shown only when its bit is in ActiveButtons; a hidden button keeps its
            // listeners.
            i_Button.gameObject.SetActive((i_MessageBoxConfig.ActiveButtons & i_ButtonType) == i_ButtonType);
        }

        /// <summary>
        /// Walks the cached four buttons and skips missing references.
        /// </summary>
        private void clearAllListeners()
        {
            foreach (var button in m_Buttons)
            {
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                }

            }
        }

        [Button, BoxGroup("Debug")]
        private void SetSize()
        {
            SetSize(Size, true);
        }

        /// <summary>
        /// OpenedSize is the scale Open tweens to. With i_Animate the scale tweens there now, and
        /// the box is busy and non-interactive until OnSetSizeEnd. Otherwise i_SetWithoutAnimation
        /// sets the scale at once, and with neither flag only the next Open uses it. If both flags
        /// are true, the tween wins. For example, i_Size 0.8 gives OpenedSize (0.8, 0.8, 0.8).
        /// </summary>
        public void SetSize(float i_Size, bool i_Animate = false, bool i_SetWithoutAnimation = false)
        {
            OpenedSize = Vector3.one * i_Size;
            if (i_Animate)
            {
                m_IsAvailable = CanvasGroup.interactable = false;
                AnimateScreenSize(OpenedSize, ScreenAnimationInDuration, ScreenEaseIn, OnSetSizeEnd);
            }
            else if (i_SetWithoutAnimation)
            {
                Screen.localScale = Vector3.one * i_Size;
            }
        }

        /// <summary>
        /// Gives back the availability and input that an animated SetSize took.
        /// </summary>
        private void OnSetSizeEnd()
        {
            m_IsAvailable = CanvasGroup.interactable = true;
        }

        [Button, BoxGroup("Debug")]
        private void SetPosition()
        {
            SetPosition(Position);
        }

        /// <summary>
        /// Moves the Screen transform; converting the Vector2 sets its local z to 0.
        /// </summary>
        public void SetPosition(Vector2 i_LocalPosition)
        {
            Screen.transform.localPosition = i_LocalPosition;
        }

        [Button, BoxGroup("Debug")]
        private void ResetSizeAndPosition()
        {
            Size = 1f;
            Position = Vector2.zero;
            SetPosition();
            SetSize();
        }

        /// <summary>
        /// Toggles the Bg Modal
        /// </summary>
        [Button, BoxGroup("Debug")]
        public void ToggleBgModal()
        {
            // Needs a config from an earlier open. The image follows the IsBgModalActive value of
            // whatever the config's ToggleBgModal returns.
            SetBgModalActive(CurrentMessageBoxConfig.ToggleBgModal().IsBgModalActive);
        }
    }
}
