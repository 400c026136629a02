// Stand-in for the Unity engine (UnityEngine): attributes, keys, assets, renderers, audio, particles, lights, gizmos, remote settings and web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }

    /// <summary>Script execution order of a behaviour class (or of its nearest base that has one): lower runs first.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public int order { get; }

        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class MultilineAttribute : Attribute { }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    /// <summary>AddComponent adds the named components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_Types;
        public RequireComponent(params Type[] types) { m_Types = types; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called; in Unity a system that is not looping stops
        /// playing by itself once it finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>No sound: keeps what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public AudioClip LastPlayedClip;
        public float LastVolume;
        public int PlayCount;

        /// <summary>
        /// Nothing plays, so isPlaying stays true until Stop; in Unity it turns false once the clip
        /// has finished playing.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            LastPlayedClip = clip;
            LastVolume = volumeScale;
            PlayCount++;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// The body is empty, so nothing is drawn; Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>Unity's remote settings service; a run or test puts the server's values in ServerValues.</summary>
    public static class RemoteSettings
    {
        static readonly Dictionary<string, object> s_Active = new Dictionary<string, object>();

        public static readonly Dictionary<string, object> ServerValues = new Dictionary<string, object>();

        /// <summary>(wasUpdatedFromServer, settingsChanged, serverResponse)</summary>
        public static event Action<bool, bool, int> Completed;

        /// <summary>
        /// Completed is raised synchronously inside this call, with (true, true, 200) when
        /// ServerValues has entries and (false, false, 0) when it is empty; Unity raises it later,
        /// once the server has answered.
        /// </summary>
        public static void ForceUpdate()
        {
            if (ServerValues.Count == 0)
            {
                Completed?.Invoke(false, false, 0);
                return;
            }
            s_Active.Clear();
            foreach (KeyValuePair<string, object> pair in ServerValues)
                s_Active[pair.Key] = pair.Value;
            Completed?.Invoke(true, true, 200);
        }

        public static bool GetBool(string key, bool defaultValue = false) { return s_Active.TryGetValue(key, out object v) ? Convert.ToBoolean(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return s_Active.TryGetValue(key, out object v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return s_Active.TryGetValue(key, out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : defaultValue; }

        internal static void Clear()
        {
            ServerValues.Clear();
            s_Active.Clear();
            Completed = null;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>A real HTTP GET on a worker; the operation is done when it finishes.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient s_Client = new HttpClient();

        UnityWebRequest(string url) { this.url = url; }

        public string url { get; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(url))
                        downloadHandler.text = await response.Content.ReadAsStringAsync();
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                operation.m_IsDone = true;
            });
            return operation;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}

namespace UnityEngine.Analytics
{
    internal static class AnalyticsNamespace { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
