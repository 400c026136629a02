/*
 * Turns raw mouse down/up calls into click, double-click, press, hold and drag events, and relays
 * mouse and keyboard events to LifeCycleManager. OnUpdate_Update advances the timers each frame
 * while OnMouse_Down and OnMouse_Up move MouseState between Down and Up. Every event method
 * returns early while Active is false. Clicks are counted on release and held in m_NumClicks until
 * ClickTimer's window expires (single click) or a second release arrives (double click); a press
 * or a drag cancels the count.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace LorvaTor
{
    public class InputManagerBase : LifeCycleAttacher, IMouseInputEvents, IKeyboardInputEvents, ICoreLoopEvents, IInitializationEvents, IUpdateEvents, IFixedUpdateEvents
    {
        [Header("Configuration")]
        public bool Active = true;
        public bool ResetDragIfIdle = true;

        [Header("Double Click")]
        public float TimeToDoDoubleClick = 0.25f;

        [Header("Press")]
        public float TimeToStartPress = 0.5f;
        public float TimeToPressAfterDrag = 0.5f;

        [Header("Drag")]
        public float DistanceToStartDrag = 0.5f;
        public float MinDistanceToDeltaDrag = 0.5f;

        [Tooltip("If we hold on the second down should it trigger click and hold or just hold?")]
        public bool IndependantClickAndPress;

        [Header("States")]
        [ShowInInspector] private eMouseState MouseState;
        [ReadOnly] public GameObject ObjectClicked;
        [ReadOnly] public bool m_IsPressing;
        [ReadOnly] public bool m_isDraging;

        private float m_CurrTimeToDoDoubleClick;
        private int m_NumClicks;
        private float m_CurrTimeToStartPress;
        private float m_CurrTimetoPressAfterDragIdle;
        /// <summary>
        /// Total movement since the drag origin; the drag origin is rebased when a drag begins in
        /// idle-reset mode.
        /// </summary>
        protected Vector2 m_DraggedVector;
        /// <summary>
        /// Movement since the previous frame; this is what OnMouse_Drag receives.
        /// </summary>
        protected Vector2 m_DeltaDragVector;
        private Vector2 m_MouseDownPos;
        private Vector2 m_MouseLastPos;

        protected override int GetExecutionOrder()
        {
            return -3000;
        }

        public void OnInit_AppLaunch()
        {
        }

        public void OnInit_Init()
        {
            Active = true;
        }

        public virtual void OnCoreLoop_Awake()
        {
        }

        public virtual void OnCoreLoop_Start()
        {
        }

        public virtual void OnCoreLoop_End()
        {
        }

        /// <summary>
        /// Clears every input field, so a pending click or drag from the previous loop cannot fire.
        /// </summary>
        public virtual void OnCoreLoop_Reset()
        {
            MouseState = eMouseState.Up;
            ObjectClicked = null;
            m_IsPressing = m_isDraging = false;
            m_CurrTimeToDoDoubleClick = m_NumClicks = 0;
            m_CurrTimeToStartPress = m_CurrTimetoPressAfterDragIdle = 0f;
            m_DraggedVector = m_DeltaDragVector = Vector2.zero;
            m_MouseDownPos = m_MouseLastPos = Vector2.zero;
        }

        public virtual void OnUpdate_Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                MenuManager.EscapeButtonPressed();
            }

            if (MouseState == eMouseState.Down)
            {
                // With a click pending and IndependantClickAndPress off, ClickTimer below counts
                // the window instead, so it advances once a frame.
                if (IndependantClickAndPress || m_NumClicks == 0)
                    m_CurrTimeToDoDoubleClick += Time.deltaTime;
                m_CurrTimeToStartPress += Time.deltaTime;

                // The press fires once, on the frame the threshold is passed while held and not
                // dragging.
                if (m_CurrTimeToStartPress > TimeToStartPress && !m_isDraging && !m_IsPressing)
                {
                    // OnMouse_Press sets m_IsPressing, so this fires only once per hold.
                    OnMouse_Press(ObjectClicked);
                }

                // Hold is sent every frame while down, before the drag check.
                OnMouse_Hold(ObjectClicked);
                SetDrag();
            }
            else if (MouseState == default(eMouseState) && IndependantClickAndPress)
            {
                ClickTimer();
            }

            if (!IndependantClickAndPress)
            {
                // Otherwise the timer also runs while held, so a pending click can fire during a
                // second hold.
                ClickTimer();
            }
        }

        public virtual void OnFixedUpdate_Update()
        {
        }

        /// <summary>
        /// Fires a single click once the double-click window runs out with a click still pending.
        /// The window counts from the first down, hold time included. For example, with 0.25 s and
        /// a 0.2 s hold, the click fires about 0.05 s after release.
        /// </summary>
        private void ClickTimer()
        {
            if (m_NumClicks > 0)
            {
                m_CurrTimeToDoDoubleClick += Time.deltaTime;

                // OnMouse_Click clears m_NumClicks, so this fires once per pending click.
                if (m_CurrTimeToDoDoubleClick > TimeToDoDoubleClick)
                {
                    OnMouse_Click(ObjectClicked);
                }
            }
        }

        /// <summary>
        /// Works out the total and per-frame movement, then decides whether the hold is a drag.
        /// </summary>
        private void SetDrag()
        {
            m_DraggedVector = (Vector2)Input.mousePosition - m_MouseDownPos;
            m_DeltaDragVector = (Vector2)Input.mousePosition - m_MouseLastPos;
            m_MouseLastPos = Input.mousePosition;

            // In this mode drag begins on any frame moving at least MinDistanceToDeltaDrag, and
            // DistanceToStartDrag is not used.
            if (ResetDragIfIdle)
            {
                if (m_DeltaDragVector.magnitude < MinDistanceToDeltaDrag)
                {
                    // Idle time piles up across still frames. After TimeToPressAfterDrag it ends
                    // the drag and fires a press.
                    m_CurrTimetoPressAfterDragIdle += Time.deltaTime;

                    if (m_CurrTimetoPressAfterDragIdle > TimeToPressAfterDrag && !m_IsPressing)
                    {
                        m_isDraging = false;
                        OnMouse_Press(ObjectClicked);
                    }
                }
                else
                {
                    m_CurrTimetoPressAfterDragIdle = 0f;

                    if (!m_isDraging)
                    {
                        m_isDraging = true;
                        m_IsPressing = false;
                        // Rebases the drag origin at the point where dragging starts. The delta
                        // already computed still goes to this frame's drag event.
                        m_MouseDownPos = m_MouseLastPos = Input.mousePosition;
                    }
                }
            }
            else if (m_DraggedVector.magnitude > DistanceToStartDrag && m_DeltaDragVector.magnitude > 0f)
            {
                m_isDraging = true;
            }

            if (m_isDraging)
            {
                OnMouse_Drag(ObjectClicked, m_DeltaDragVector);
            }
        }

        public virtual void OnMouse_Down(GameObject i_ObjectClicked)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_Down(i_ObjectClicked);

            ObjectClicked = i_ObjectClicked;
            MouseState = eMouseState.Down;
            // Both positions start at the down point, so the first SetDrag measures from here.
            m_MouseDownPos = m_MouseLastPos = Input.mousePosition;

            // A second down while a click is pending keeps the running window, so the double click
            // must finish within it.
            if (m_NumClicks == 0)
            {
                m_CurrTimeToDoDoubleClick = 0f;
            }
        }

        public virtual void OnMouse_Hold(GameObject i_ObjectClicked)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_Hold(i_ObjectClicked);
        }

        public virtual void OnMouse_Up(GameObject i_ObjectClicked)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_Up(i_ObjectClicked);

            // A release counts as a click only if the hold was neither a drag nor a press.
            if (!m_isDraging && !m_IsPressing)
            {
                m_NumClicks++;
            }

            MouseState = eMouseState.Up;
            m_IsPressing = false;
            m_CurrTimeToStartPress = m_CurrTimetoPressAfterDragIdle = 0f;
            m_isDraging = false;

            // The second counted release fires a double click, which also resets the count. The
            // single click is skipped, unless the window had already expired.
            if (m_NumClicks == 2)
            {
                OnMouse_DoubleClick(i_ObjectClicked);
            }
        }

        public virtual void OnMouse_Click(GameObject i_ObjectClicked)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_Click(i_ObjectClicked);

            // Clearing the count ends the pending-click window.
            m_NumClicks = 0;
            ObjectClicked = null;
        }

        public virtual void OnMouse_DoubleClick(GameObject i_ObjectClicked)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_DoubleClick(i_ObjectClicked);

            m_NumClicks = 0;
            ObjectClicked = null;
        }

        public virtual void OnMouse_Press(GameObject i_ObjectClicked)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_Press(i_ObjectClicked);

            m_IsPressing = true;
            // A press cancels any pending click, so a later release cannot become a double click.
            m_NumClicks = 0;
        }

        public virtual void OnMouse_Drag(GameObject i_ObjectClicked, Vector2 i_DeltaVector)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnMouse_Drag(i_ObjectClicked, i_DeltaVector);
        }

        public virtual void OnKeyboard_KeyDown(KeyCode i_KeyCode)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnKeyboard_KeyDown(i_KeyCode);
        }

        public virtual void OnKeyboard_KeyHold(KeyCode i_KeyCode)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnKeyboard_KeyHold(i_KeyCode);
        }

        public virtual void OnKeyboard_KeyUp(KeyCode i_KeyCode)
        {
            if (!Active)
            {
                return;
            }

            Singleton<LifeCycleManager>.Instance.OnKeyboard_KeyUp(i_KeyCode);
        }
    }
}
