// Stand-in for the Unity engine (UnityEngine): the host-facing run-time (frame loop, messages, reset), Time, Input, Application, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>What the player program and the tests drive the engine with.</summary>
    public static class EngineHost
    {
        internal class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public double At;
        }

        internal static readonly List<Object> s_All = new List<Object>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly Dictionary<Type, int> s_Orders = new Dictionary<Type, int>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double s_Time;
        static double s_FixedAccumulator;
        internal static int s_Deferring;

        /// <summary>Raised by Reset, so stand-ins with static state clear it.</summary>
        public static event Action Resetting;

        public static bool HasQuit { get; internal set; }

        public static IEnumerable<GameObject> AllGameObjects => s_All.OfType<GameObject>().Where(g => !g.m_Destroyed).ToArray();

        /// <summary>Destroys every object (with OnDisable and OnDestroy) and asset, forgets scenes, resources and pending work, and restores the defaults.</summary>
        public static void Reset()
        {
            // Torn down as on quitting: every object gets OnDisable and OnDestroy.
            foreach (GameObject go in s_All.OfType<GameObject>().Where(g => !g.m_Destroyed && g.transform.m_Parent is null).ToArray())
                Guard(() => DestroyNow(go));
            foreach (Object o in s_All)
                o.m_Destroyed = true;
            s_All.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Resources.Clear();
            s_Keys.Clear();
            s_Deferring = 0;
            HasQuit = false;
            s_Time = s_FixedAccumulator = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Application.isEditor = false;
            Application.platform = RuntimePlatform.Android;
            Application.OpenedURLs.Clear();
            Input.mousePosition = Vector3.zero;
            SceneManager.Clear();
            Physics.Clear();
            RemoteSettings.Clear();
            Random.Reseed();
            Resetting?.Invoke();
        }

        /// <summary>The build creates the scene's objects; their messages wait until it returns.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            SceneManager.Register(name, buildIndex, build);
        }

        /// <summary>What Resources.Load(name) returns.</summary>
        public static void RegisterResource(string name, Object asset)
        {
            if (string.IsNullOrEmpty(asset.name))
                asset.name = name;
            GameObject prefab = asset as GameObject ?? (asset as Component)?.gameObject;
            if (prefab != null)
                prefab.m_Scene = null; // a prefab asset belongs to no scene
            s_Resources[name] = asset;
        }

        /// <summary>The device sends the app to the background (true) or back (false): OnApplicationPause to every behaviour.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.m_Destroyed)
                    Send(b, "OnApplicationPause", typeof(bool), paused);
        }

        /// <summary>Input.GetKeyDown(key) is true during the next Frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            s_Keys.Add(key);
        }

        /// <summary>One frame of dt seconds: Start, fixed steps with triggers, Update, coroutines, invokes, destroys.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            float frameDelta = Time.deltaTime = dt * Time.timeScale;
            s_Time += frameDelta;

            foreach (MonoBehaviour b in Behaviours())
                if (b.m_EnableSent && !b.m_Destroyed)
                    EnsureStarted(b);

            s_FixedAccumulator += frameDelta;
            // Runs as many fixed steps as the elapsed time needs, with no cap like Unity's
            // Time.maximumDeltaTime; during these steps Time.time still reads the frame's already
            // advanced time, where Unity returns Time.fixedTime inside FixedUpdate.
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToLive("FixedUpdate");
                Physics.TriggerPass();
            }
            Time.deltaTime = frameDelta;
            // Frame sends FixedUpdate and Update only; Unity also calls LateUpdate each frame,
            // after coroutines resume.
            SendToLive("Update");

            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                bool ready = false;
                if (!Guard(() => ready = c.IsReady))
                    c.Stop();
                else if (ready)
                    c.Step();
            }
            foreach (InvokeCall call in s_Invokes.Where(i => i.At <= s_Time).ToArray())
                if (s_Invokes.Remove(call))
                    Send(call.Owner, call.Method);

            while (s_PendingDestroy.Count > 0)
            {
                Object o = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            s_Keys.Clear();
        }

        /// <summary>Pointer down then click on an active object whose canvas groups and selectable are interactable.</summary>
        public static bool Tap(GameObject target)
        {
            if (!target || !target.activeInHierarchy)
                return false;
            for (Transform t = target.transform; !(t is null); t = t.parent)
                if (t.gameObject.m_Components.OfType<CanvasGroup>().Any(g => g.enabled && !g.interactable))
                    return false;
            Selectable selectable = target.GetComponent<Selectable>();
            if (selectable != null && !(selectable.enabled && selectable.interactable))
                return false;
            var eventData = new PointerEventData();
            foreach (IPointerDownHandler handler in target.m_Components.OfType<IPointerDownHandler>().ToArray())
                Guard(() => handler.OnPointerDown(eventData));
            Button button = target.GetComponent<Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable)
                Guard(button.onClick.Invoke);
            return true;
        }

        static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        /// <summary>Every behaviour, by script execution order, then in creation order.</summary>
        internal static MonoBehaviour[] Behaviours()
        {
            // OrderBy is stable, so behaviours with equal order keep creation order; Unity makes
            // no such promise between scripts, and its execution order also comes from project
            // settings, not only from this attribute.
            return s_All.OfType<MonoBehaviour>().OrderBy(b => ExecutionOrder(b.GetType())).ToArray();
        }

        static int ExecutionOrder(Type type)
        {
            if (!s_Orders.TryGetValue(type, out int order))
                s_Orders[type] = order = type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return order;
        }

        static void SendToLive(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.m_EnableSent || b.m_Destroyed)
                    continue;
                EnsureStarted(b);
                if (b.m_EnableSent && !b.m_Destroyed)
                    Send(b, message);
            }
        }

        static void EnsureStarted(MonoBehaviour b)
        {
            if (b.m_Started)
                return;
            b.m_Started = true;
            Send(b, "Start");
        }

        /// <summary>The method of that name and parameters on the most derived class declaring it, any visibility.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            var key = (type, name, parameters.Length);
            if (s_Methods.TryGetValue(key, out MethodInfo method))
                return method;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                method = t.GetMethod(name, flags, null, parameters, null);
            return s_Methods[key] = method;
        }

        /// <summary>Sends a message; an exception is logged and the loop goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, Type argType = null, object arg = null)
        {
            MethodInfo method = FindMethod(b.GetType(), message, argType == null ? Type.EmptyTypes : new[] { argType });
            if (method == null)
                return;
            try
            {
                method.Invoke(b, argType == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Awake once, then OnEnable if enabled, for a behaviour of an active object.</summary>
        internal static void Activate(MonoBehaviour b)
        {
            if (s_Deferring > 0 || b.m_Destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.m_EnableSent && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_EnableSent = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>OnDisable if OnEnable was sent; coroutines stop when the object is deactivated (not when only the behaviour is disabled).</summary>
        internal static void Deactivate(MonoBehaviour b)
        {
            if (!b.m_EnableSent)
                return;
            b.m_EnableSent = false;
            Send(b, "OnDisable");
            if (!b.gameObject.activeInHierarchy)
                b.StopAllCoroutines();
        }

        /// <summary>After a change of active state: every behaviour below t follows its object's activeInHierarchy.</summary>
        internal static void Refresh(Transform t)
        {
            bool active = t.gameObject.activeInHierarchy;
            foreach (MonoBehaviour b in t.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
            {
                if (active)
                    Activate(b);
                else
                    Deactivate(b);
            }
            foreach (Transform child in t.m_Children.ToArray())
                Refresh(child);
        }

        /// <summary>Once a scene build returns: Awake and OnEnable for every behaviour of active objects, in creation order.</summary>
        internal static void ActivateAll()
        {
            foreach (MonoBehaviour b in Behaviours())
                Activate(b);
        }

        /// <summary>Unity's loader: null public or [SerializeField] fields of a List or [Serializable] class type get a new instance.</summary>
        internal static void FillSerializedFields(object target, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            if (depth > 7)
                return;
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    Type type = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        continue;
                    // Arrays are left null here, while Unity's loader gives a null serialized
                    // array an empty one.
                    bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                    bool isCustom = type.IsClass && !type.IsAbstract && !type.IsArray && type.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                        && type.Assembly != typeof(object).Assembly && type.GetConstructor(Type.EmptyTypes) != null;
                    if ((!isList && !isCustom) || f.GetValue(target) != null)
                        continue;
                    object value = Activator.CreateInstance(type);
                    f.SetValue(target, value);
                    if (isCustom)
                        FillSerializedFields(value, depth + 1);
                }
            }
        }

        /// <summary>Destroys now: OnDisable then OnDestroy (a game object takes its children along).</summary>
        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed)
                return;
            if (o is GameObject go)
            {
                var objects = new List<GameObject>();
                Subtree(go.transform, objects);
                MonoBehaviour[] behaviours = objects.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray();
                foreach (MonoBehaviour b in behaviours)
                    Deactivate(b);
                foreach (MonoBehaviour b in behaviours)
                    if (b.m_Awoken && !b.m_Destroyed)
                        Send(b, "OnDestroy");
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                foreach (GameObject g in objects)
                {
                    foreach (Component c in g.m_Components)
                        Kill(c);
                    Kill(g);
                }
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component component)
            {
                if (component is MonoBehaviour b)
                {
                    Deactivate(b);
                    if (b.m_Awoken)
                        Send(b, "OnDestroy");
                }
                component.gameObject.m_Components.Remove(component);
                Kill(component);
            }
            else
            {
                Kill(o);
            }
            s_All.RemoveAll(x => x.m_Destroyed);
        }

        static void Subtree(Transform t, List<GameObject> objects)
        {
            objects.Add(t.gameObject);
            foreach (Transform child in t.m_Children)
                Subtree(child, objects);
        }

        static void Kill(Object o)
        {
            o.m_Destroyed = true;
            if (o is MonoBehaviour b)
            {
                s_Coroutines.RemoveAll(c => ReferenceEquals(c.m_Owner, b));
                s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, b));
            }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)EngineHost.s_Time;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return EngineHost.s_Keys.Contains(key); }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>Every URL OpenURL was given.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>
        /// Always true here; Unity gives false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor { get; set; }
        /// <summary>
        /// Unity reports the platform it runs on; here it is Android until the host sets another
        /// value.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string persistentDataPath { get; set; }
        public static string dataPath { get; set; }

        /// <summary>Sends OnApplicationQuit to every behaviour, then the host loop ends (EngineHost.HasQuit).</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent and no object is destroyed here, even when isEditor
            // is true; Unity ignores Quit in the editor, and its player goes on to OnDisable and
            // OnDestroy as it shuts down.
            foreach (MonoBehaviour b in EngineHost.Behaviours())
                if (!b.m_Destroyed)
                    EngineHost.Send(b, "OnApplicationQuit");
            EngineHost.HasQuit = true;
        }

        public static void OpenURL(string url)
        {
            // Logs and records the URL instead of opening it as Unity does.
            Debug.Log("OpenURL: " + url);
            OpenedURLs.Add(url);
        }
    }

    /// <summary>One line per call on standard output, prefixed by its level.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write("[Log] ", message); }
        public static void LogWarning(object message) { Write("[Warning] ", message); }
        public static void LogError(object message) { Write("[Error] ", message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Write("[Error] ", exception.GetType().Name + ": " + exception.Message + Environment.NewLine + exception.StackTrace);
        }

        static void Write(string level, object message)
        {
            // Unity writes to its Console and log file rather than standard output, and adds no
            // such level prefix.
            Console.Out.WriteLine(level + message);
        }
    }
}
