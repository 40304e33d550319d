// Stand-in for plain UnityEngine services and simple components: Application, PlayerPrefs, Debug, Time, assets, attributes.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum ForceMode { Impulse = 1 }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static string version { get { return "1.0"; } }

        /// <summary>The machine's own state (a network interface other than loopback is up), unless a test sets Host.Reachability.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                if (Host.Reachability != null) return Host.Reachability.Value;
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void OpenURL(string url)
        {
            lock (Host.OpenedUrls) Host.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get { return Host.frame / 60f; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue)
        {
            lock (values) return values.TryGetValue(key, out object v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value) { lock (values) values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void Save() { }
        internal static void Clear() { lock (values) values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class SystemInfo
    {
        static string id;

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                    id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
                return id;
            }
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint;
            return true;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Camera : Behaviour { }

    public class Animator : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { lock (Host.PlayedClips) Host.PlayedClips.Add(clip == null ? null : clip.name); }
    }

    public class Rigidbody : Component
    {
        public void AddForce(float x, float y, float z, ForceMode mode) { }
        public void AddTorque(Vector3 torque, ForceMode mode) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
