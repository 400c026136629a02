// Stand-in for DOTween (DG.Tweening): tweens that interpolate each frame, run by a hidden [DOTween] object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A running animation: waits its delay, captures its start value, then moves to the end.</summary>
    public class Tween
    {
        public object id;
        internal object target;
        internal float duration, delay;
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isIndependentUpdate, isRelative, isPaused, isKilled;
        internal TweenCallback onComplete;
        /// <summary>Captures the start value (and the relative end) when the tween first steps.</summary>
        internal Action onStart;
        /// <summary>Sets the value at an eased position; exactly 1 means the end value.</summary>
        internal Action<float> apply;
        private bool m_Started;
        private float m_Elapsed; // time since the delay ended

        /// <summary>Advances by dt seconds; true once the tween has ended.</summary>
        internal bool Step(float i_Dt)
        {
            if (!m_Started)
            {
                delay -= i_Dt;
                if (delay > 0)
                {
                    return false;
                }
                i_Dt = -delay;
                begin();
            }
            m_Elapsed += i_Dt;
            int loop = duration > 0 ? (int)(m_Elapsed / duration) : int.MaxValue;
            if (loops >= 0 && loop >= Math.Max(loops, 1))
            {
                setEnd();
                return true;
            }
            float position = m_Elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = 1 - position;
            }
            apply?.Invoke(Evaluate(ease, position));
            return false;
        }

        /// <summary>Jumps to the end value, as a kill with complete does.</summary>
        internal void Complete()
        {
            if (!m_Started)
            {
                begin();
            }
            setEnd();
        }

        private void begin()
        {
            m_Started = true;
            onStart?.Invoke();
        }

        private void setEnd()
        {
            // A yoyo with an even number of loops ends where it started.
            apply?.Invoke(loopType == LoopType.Yoyo && loops > 1 && loops % 2 == 0 ? 0 : 1);
        }

        internal static float Evaluate(Ease i_Ease, float t)
        {
            switch (i_Ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
                default: return -t * (t - 2); // OutQuad, also for Unset
            }
        }
    }

    /// <summary>A tween of a value.</summary>
    public class Tweener : Tween
    {
    }

    /// <summary>The fluent settings of a tween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object i_Id) where T : Tween { t.id = i_Id; return t; }

        public static T SetEase<T>(this T t, Ease i_Ease) where T : Tween { t.ease = i_Ease; return t; }

        /// <summary>True: runs on unscaled time, so it plays while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool i_IsIndependentUpdate) where T : Tween { t.isIndependentUpdate = i_IsIndependentUpdate; return t; }

        public static T SetDelay<T>(this T t, float i_Delay) where T : Tween { t.delay = i_Delay; return t; }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int i_Loops, LoopType i_LoopType) where T : Tween
        {
            t.loops = i_Loops;
            t.loopType = i_LoopType;
            return t;
        }

        /// <summary>The end value becomes start + the given value.</summary>
        public static T SetRelative<T>(this T t, bool i_IsRelative = true) where T : Tween { t.isRelative = i_IsRelative; return t; }

        public static T OnComplete<T>(this T t, TweenCallback i_Action) where T : Tween { t.onComplete = i_Action; return t; }
    }

    /// <summary>Runs the live tweens on the frame loop.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static DOTweenComponent s_Component;

        static DOTween()
        {
            EngineHost.Resetting += () =>
            {
                s_Tweens.Clear();
                s_Component = null;
            };
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Run(null, () => getter(), x => setter(x), endValue, duration, (a, b) => a + b, (a, b, p) => a + (b - a) * p);
        }

        /// <summary>Kills the tweens with this id or target; with complete they jump to the end and complete.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            return kill(t => Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId), complete);
        }

        public static int KillAll(bool complete = false)
        {
            return kill(t => true, complete);
        }

        private static int kill(Predicate<Tween> i_Match, bool i_Complete)
        {
            List<Tween> killed = s_Tweens.FindAll(i_Match);
            s_Tweens.RemoveAll(i_Match);
            foreach (Tween tween in killed)
            {
                tween.isKilled = true;
                if (i_Complete)
                {
                    tween.Complete();
                    tween.onComplete?.Invoke();
                }
            }
            return killed.Count;
        }

        internal static int Pause(object i_Target)
        {
            List<Tween> paused = s_Tweens.FindAll(t => ReferenceEquals(t.target, i_Target));
            paused.ForEach(t => t.isPaused = true);
            return paused.Count;
        }

        /// <summary>A tween from get() to end (or get() + end when relative), set through set each step.</summary>
        internal static Tweener Run<T>(object i_Target, Func<T> i_Get, Action<T> i_Set, T i_End, float i_Duration,
            Func<T, T, T> i_Add, Func<T, T, float, T> i_Lerp)
        {
            Tweener tween = new Tweener { target = i_Target, duration = i_Duration };
            T start = default(T), end = default(T);
            tween.onStart = () =>
            {
                start = i_Get();
                end = tween.isRelative ? i_Add(start, i_End) : i_End;
            };
            tween.apply = p => i_Set(p == 1 ? end : i_Lerp(start, end, p));
            return Add(tween);
        }

        internal static T Add<T>(T i_Tween) where T : Tween
        {
            if (s_Component == null)
            {
                GameObject host = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(host);
                s_Component = host.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(i_Tween);
            return i_Tween;
        }

        /// <summary>One frame: steps, in creation order, the tweens that existed when it began.</summary>
        internal static void Update()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.isKilled || tween.isPaused)
                {
                    continue;
                }
                if (tween.target is UnityEngine.Object target && target == null)
                {
                    remove(tween);
                    continue;
                }
                if (tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
                {
                    remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }

        private static void remove(Tween i_Tween)
        {
            i_Tween.isKilled = true;
            s_Tweens.Remove(i_Tween);
        }
    }

    /// <summary>The behaviour on the hidden [DOTween] object that drives the tweens.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after the delay, on unscaled time unless ignoreTimeScale is false.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback, isIndependentUpdate = ignoreTimeScale });
        }
    }

    /// <summary>The shortcut tweens on Unity objects; each tween's target is the object it was called on.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Run(target, () => target.localScale, v => target.localScale = v, endValue, duration, addV3, lerpV3);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Run(target, () => target.position.y, y =>
            {
                Vector3 position = target.position;
                position.y = y;
                target.position = position;
            }, endValue, duration, addF, lerpF);
        }

        /// <summary>Moves the euler angles straight from start to end, beyond 360 and with no shortest path.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Run(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, addV3, lerpV3);
        }

        /// <summary>Turns by endValue about the local axes (LocalAxisAdd, the mode the game uses).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Tweener tween = new Tweener { target = target, duration = duration };
            Quaternion start = Quaternion.identity;
            tween.onStart = () => start = target.localRotation;
            tween.apply = p => target.localRotation = start * Quaternion.Euler(endValue * p);
            return DOTween.Add(tween);
        }

        /// <summary>Tweens the alpha of the text's colour.</summary>
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.Run(target, () => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration, addF, lerpF);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Run(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, addF, lerpF);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Run(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, (a, b) => a + b, (a, b, p) => a + (b - a) * p);
        }

        /// <summary>Pauses the tweens whose target is this component; returns how many.</summary>
        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        private static float addF(float a, float b) => a + b;

        private static float lerpF(float a, float b, float p) => a + (b - a) * p;

        private static Vector3 addV3(Vector3 a, Vector3 b) => a + b;

        private static Vector3 lerpV3(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
    }
}
