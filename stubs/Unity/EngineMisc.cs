// Stand-in for plain UnityEngine services and simple components: Application, PlayerPrefs, Debug, Time, assets, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum ForceMode { Impulse = 1 }

    public static class Application
    {
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Fixed here, where Unity returns the version set in the player settings.
        /// </summary>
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
        /// <summary>
        /// Fixed at a sixtieth of a second whatever timeScale is; Unity gives the measured frame
        /// time, scaled by timeScale.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        /// <summary>
        /// Counts Host.Frame calls at sixty a second and ignores timeScale, which Unity's time
        /// follows.
        /// </summary>
        public static float time { get { return Host.frame / 60f; } }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>Kept in Host.PlayerPrefsFile (read at first use, written on Save and at quit) as Unity keeps them on disk; in memory when it is null.</summary>
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values == null)
                values = Host.PlayerPrefsFile != null && File.Exists(Host.PlayerPrefsFile)
                    ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(Host.PlayerPrefsFile))
                    : new Dictionary<string, int>();
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate) return Values().TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { lock (gate) Values()[key] = value; }

        public static void Save()
        {
            lock (gate)
                if (Host.PlayerPrefsFile != null) File.WriteAllText(Host.PlayerPrefsFile, JsonSerializer.Serialize(Values()));
        }

        internal static void Clear() { lock (gate) values = null; }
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
            // Hands back the screen point unchanged and true, ignoring rect and camera; Unity maps
            // it into the rectangle's local space.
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
        /// <summary>
        /// Does nothing here, where Unity's Rigidbody applies the force; AddTorque below is empty
        /// too.
        /// </summary>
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
