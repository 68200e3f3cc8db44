// Stand-in for the Unity engine's runtime services (UnityEngine): Time, Application, Debug, Input, Screen, Resources, TextAsset, attributes.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Simulated time: the host advances frames of 1/60 s, never the wall clock.
    public static class Time
    {
        internal const float FrameStep = 1f / 60, FixedStep = 0.02f;
        internal static double now, real;
        internal static bool inFixed;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return inFixed ? FixedStep : FrameStep * timeScale; } }
        public static float unscaledDeltaTime { get { return FrameStep; } }
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)real; } }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the host, unlike Unity, which reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "TELVEREN");

        // From the LANG variable, e.g. "zh_TW.UTF-8".
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("zh_CN") || lang.StartsWith("zh_SG")) return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                return SystemLanguage.English;
            }
        }

        /// <summary>
        /// Only prints the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    // Mouse button 0 is the finger; the host sets it.
    public static class Input
    {
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 ever reads as pressed here, unlike Unity, which also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        public static float dpi { get; internal set; } = 440;
    }

    public class TextAsset : Object
    {
        public string text { get; set; }
    }

    // Reads the Resources folder beside the running program; GameObjects are the registered prefabs.
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) return Engine.Prefab(path);
            string file = Extensions(type).Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : FromFile(file, type);
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => Extensions(type).Contains(Path.GetExtension(f))).Select(f => FromFile(f, type)).ToArray();
        }

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static string[] Extensions(Type type)
        {
            if (type == typeof(TextAsset)) return new[] { ".json", ".txt" };
            if (type == typeof(Sprite)) return new[] { ".png" };
            if (type == typeof(AudioClip)) return new[] { ".wav" };
            return new string[0];
        }

        static Object FromFile(string file, Type type)
        {
            // A Sprite or AudioClip comes back as an empty instance named after the file; unlike
            // Unity, the image or sound data in the file is never read.
            var o = type == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : (Object)Activator.CreateInstance(type);
            o.name = Path.GetFileNameWithoutExtension(file);
            return o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
