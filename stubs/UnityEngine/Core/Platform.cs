// Stand-in for Unity's Time, Input, Screen, Application, Debug and small engine statics; not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Advanced only by StandIn.RunFrame with a fixed FrameTime step, not by the real clock as
        /// in Unity.
        /// </summary>
        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Clear() { time = deltaTime = 0; frameCount = 0; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static Vector2 pointer;
        static bool pressed, held, lastHeld, down, up;
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => pointer;
        /// <summary>
        /// Only button 0 is tracked; other buttons always give false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];
        /// <summary>
        /// A key given to StandInPressKey before frame N first reports up in frame N+1, after
        /// passing through keysDown and lastKeys into keysUp; Unity reports up in the frame the key
        /// is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static void StandInSetPointer(Vector2 position, bool isPressed) { pointer = position; pressed = isPressed; }
        public static void StandInPressKey(KeyCode key) => pending.Add(key);

        internal static void BeginFrame()
        {
            held = pressed;
            down = held && !lastHeld;
            up = !held && lastHeld;
            lastHeld = held;
            keysUp = lastKeys;
            keysDown = pending;
            pending = new HashSet<KeyCode>();
        }
        internal static void EndFrame()
        {
            down = up = false;
            lastKeys = keysDown;
            keysDown = new HashSet<KeyCode>();
            keysUp = new HashSet<KeyCode>();
        }
        internal static void Clear()
        {
            EndFrame();
            pointer = Vector2.zero;
            pressed = held = lastHeld = false;
            pending.Clear(); lastKeys.Clear();
            touchList = new Touch[0];
        }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, AutoRotation = 5 }

    public static class Screen
    {
        static int w = 1080, h = 1920;
        static bool auto = true;
        public static int width => w;
        public static int height => h;
        public static ScreenOrientation orientation
        {
            get => h >= w ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
            set
            {
                if (value == ScreenOrientation.AutoRotation) { auto = true; return; }
                auto = false;
                bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
                if (portrait != (h >= w)) (w, h) = (h, w);
            }
        }
        public static bool StandInRotate()
        {
            if (!auto) return false;
            (w, h) = (h, w);
            return true;
        }
        internal static void Clear() { w = 1080; h = 1920; auto = true; }
    }

    public enum SystemLanguage { Chinese, Dutch, English, French, German, Korean, Polish, Portuguese, Russian, Spanish, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        static string dataPath;
        /// <summary>
        /// Fixed at 1.0, where Unity returns the version from the player settings.
        /// </summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always English here, whatever the device language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static string StandInPersistentDataPath
        {
            get => dataPath ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
            set => dataPath = value;
        }
        public static string persistentDataPath
        {
            get { var p = StandInPersistentDataPath; Directory.CreateDirectory(p); return p; }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OPEN URL " + url);
        public static void Quit()
        {
            StandIn.QuitRequested = true;
            StandIn.SendAll("OnApplicationQuit");
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 4096;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("WARNING " + message);
        public static void LogError(object message) => Console.WriteLine("ERROR " + message);
        public static void LogException(Exception exception) => Console.WriteLine("ERROR " + exception);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
