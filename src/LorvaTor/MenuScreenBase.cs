/*
 * Builds a menu screen that fades a CanvasGroup and scales a "Screen" transform together to open
 * and close, reporting each phase to MenuManager. SetRefs, run from the inspector, stores the
 * three child references the animations and reset depend on. Init and every core-loop reset call
 * GamePlayReset, which leaves the group active but transparent, non-interactable and scaled to
 * zero, and rewires the close button. Open and Close start both tweens at once, but only the scale
 * tween's completion fires the end hook. Subclasses extend the virtual hooks to add their own
 * behaviour at each phase.
 */
using DG.Tweening;
using LorvaTor;
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;

namespace LorvaTor
{
    public class MenuScreenBase : LateBehaviour, ICoreLoopEvents, IUpdateEvents, IFixedUpdateEvents
    {
        #region Properties

        public bool HideOnReset = true;

        #region References

        [BoxGroup("Menu Screen Base")]
        [Tooltip("Object must be named - Canvas Group")]
        [ReadOnly]
        public CanvasGroup CanvasGroup;
        
        [BoxGroup("Menu Screen Base")]
        [ReadOnly]
        [Tooltip("Object must be named - Screen")]
        public Transform Screen;

        [BoxGroup("Menu Screen Base")]
        [ReadOnly]
        [Tooltip("Object must be named - Close Button")]
        public Button CloseButton;
        
        /// <summary>
        /// Not serialized, so it goes back to "Canvas Group" on every load; only SetRefs reads it,
        /// to find the group among this object's children.
        /// </summary>
        [System.NonSerialized]
        [ShowInInspector, InlineButton("SetRefs")]
        [BoxGroup("Menu Screen Base")]
        [Header("References")]
        [ValueDropdown("getCanvases", DoubleClickToConfirm = false)]
        public string CanvasGroupName = "Canvas Group";
        
        private Image[] m_CanvasGroupChildImages;
        #endregion
        
        #region Animation Properties

        [BoxGroup("Menu Screen Base")]
        [Header("Canvas Group")]
        public float GroupAnimationInDuration = 0.5f;
        [BoxGroup("Menu Screen Base")]
        public float GroupAnimationOutDuration = 0.5f;
        [BoxGroup("Menu Screen Base")]
        public Ease GroupEaseIn = Ease.Linear;
        [BoxGroup("Menu Screen Base")]
        public Ease GroupEaseOut = Ease.Linear;

        [BoxGroup("Menu Screen Base")]
        [Header("Screen")]
        public float ScreenAnimationInDuration = 0.5f;
        [BoxGroup("Menu Screen Base")]
        public float ScreenAnimationOutDuration = 0.5f;
        [BoxGroup("Menu Screen Base")]
        public Ease ScreenEaseIn = Ease.Linear;
        [BoxGroup("Menu Screen Base")]
        public Ease ScreenEaseOut = Ease.Linear;

        #endregion
        
        protected Vector3 OpenedSize = Vector3.one;
        #endregion
        
        /// <summary>
        /// Returned to LateBehaviour, which receives it through this override.
        /// </summary>
        protected override int GetExecutionOrder() {
            return -2099;
        }

        
        /// <summary>
        /// With no CanvasGroup the lifted comparison null &gt; 0 is false, so an unassigned screen
        /// reports not visible.
        /// </summary>
        public bool IsVisible => CanvasGroup?.alpha > 0;


        /// <summary>
        /// Dropdown options for CanvasGroupName, taken from every CanvasGroup below this object,
        /// inactive ones included.
        /// </summary>
        private string[] getCanvases => transform.GetComponentsInChildren<CanvasGroup>(true).Select(x => x.name).ToArray();

        #region CoreLoop

        

        /// <summary>
        /// Each lookup starts from the result of the previous one, so a missing or misnamed object
        /// makes the following call throw a NullReferenceException.
        /// </summary>
        protected virtual void SetRefs() {
            CanvasGroup = transform.Find(CanvasGroupName).GetComponent<CanvasGroup>();
            Screen = CanvasGroup.transform.FindDeepChild("Screen");
            CloseButton = Screen.FindDeepChild<Button>("Close Button");
        }

        protected override void Init() {
            GamePlayReset();
            // Collected once, including Images on inactive objects.
            m_CanvasGroupChildImages = GetComponentsInChildren<Image>(true);
        }

        protected override void Late_OnEnable() { }

        protected override void Late_OnDisable() { }

        #endregion

        #region GamePlay
        
        /// <summary>
        /// The group stays active while hidden because visibility comes from alpha and scale alone;
        /// Open grows the screen from this zero scale.
        /// </summary>
        protected virtual void GamePlayReset() {
            if (CanvasGroup != null) {
                CanvasGroup.gameObject.SetActive(true);
                CanvasGroup.interactable = false;
                CanvasGroup.alpha = 0;
            }

            if (Screen != null) {
                Screen.localScale = Vector3.zero;
            }

            if (CloseButton != null) {
                // Clearing first stops repeated resets from stacking duplicate handlers. Listeners
                // added in inspector persistent calls are kept. The handlers then run in order:
                // OnCloseButtonClicked, then Close.
                CloseButton.onClick.RemoveAllListeners();
                CloseButton.onClick.AddListener(OnCloseButtonClicked);
                CloseButton.onClick.AddListener(Close);
            }

        }
        
        public virtual void Open() {
            
            OnScreenOpenStart();
            
            gameObject.SetActive(true);
            
            // Both tweens run in parallel. Only the scale tween calls OnScreenOpenEnd, so with a
            // group duration of 1 and a screen duration of 0.5, interaction is enabled at 0.5
            // while the fade is still running.
            AnimateCanvasGroupAlpha(1, GroupAnimationInDuration, GroupEaseIn);
            AnimateScreenSize(OpenedSize, ScreenAnimationInDuration, ScreenEaseIn, OnScreenOpenEnd);
            
        }

        protected virtual void OnScreenOpenStart() {
            MenuManager.OnMenu_ScreenOpenStart(this);
        }
        protected virtual void OnScreenOpenEnd() {
            // Interaction is enabled only here, so clicks during the opening animation are
            // ignored.
            CanvasGroup.interactable = true;
            MenuManager.OnMenu_ScreenOpenEnd(this);
        }

        public virtual void OnCloseButtonClicked() {
        }

        public virtual void Close() {
            OnScreenCloseStart();
            
            // Input is blocked before the fade-out starts, so the button cannot trigger a second
            // Close.
            CanvasGroup.interactable = false;
            
            AnimateCanvasGroupAlpha(0, GroupAnimationOutDuration, GroupEaseOut);
            AnimateScreenSize(Vector3.zero, ScreenAnimationOutDuration, ScreenEaseOut, OnScreenCloseEnd);
        }

        protected virtual void OnScreenCloseStart() {
            MenuManager.OnMenu_ScreenCloseStart(this);
        }
        protected virtual void OnScreenCloseEnd() {
            MenuManager.OnMenu_ScreenCloseEnd(this);
            gameObject.SetActive(false);
        }

        protected void AnimateCanvasGroupAlpha(float i_Alpha, float i_Duration, Ease i_Ease) {
            // SetUpdate(true) makes the tween ignore Time.timeScale, so screens still animate
            // while the game is paused.
            DOTween.To(() => CanvasGroup.alpha, x => CanvasGroup.alpha = x, i_Alpha, i_Duration).SetEase(i_Ease).SetUpdate(true);
        }

        protected void AnimateScreenSize(Vector3 i_Size, float i_Duration, Ease i_Ease, Action i_Action = null) {
            Screen.DOScale(i_Size, i_Duration).SetEase(i_Ease).SetUpdate(true).OnComplete(() => {
                i_Action?.InvokeSafe();
            });
        }

        #endregion

        #region Debug

        [BoxGroup("Debug")]
        [Button]
        public virtual void OpenDebug() {
            // Outside play mode the button does nothing.
            if (Application.isPlaying) {
                Open();
            }
        }

        [BoxGroup("Debug")]
        [Button]
        public virtual void CloseDebug() {
            if (Application.isPlaying) {
                Close();
            }
        }

        #endregion

        #region ICoreLoopEvents

        public virtual void OnCoreLoop_Awake() { }
        public virtual void OnCoreLoop_Start() { }
        public virtual void OnCoreLoop_End() { }
        public virtual void OnCoreLoop_Reset() {
            GamePlayReset();
            
            // With HideOnReset true the screen ends deactivated; with false it stays active but
            // transparent and at zero scale.
            gameObject.SetActive(!HideOnReset);
        }
        #endregion
        
        #region IUpdateEvents
        public virtual void OnUpdate_Update() { }
        #endregion
        
        #region IFixedUpdateEvents
        public virtual void OnFixedUpdate_Update() { }
        #endregion


    }
}
