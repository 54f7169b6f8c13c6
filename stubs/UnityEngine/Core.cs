// Stand-in for Unity's Debug, Application, Screen, Handheld, SystemInfo, the Android bridge classes
// (which print the calls that return nothing) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        /// <summary>
        /// Warnings and errors print as plain lines here, with nothing to mark their level, where
        /// Unity logs them as warnings and errors.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogWarning(object message, Object context) => Log(message);
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception e) => Engine.Fail(e);
        /// <summary>
        /// These Draw calls do nothing here, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        internal static string dataFolder;
        public static string persistentDataPath
        {
            get
            {
                string dir = dataFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "." + productName.Replace(" ", ""));
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string productName => "Virtual Pet";
        public static string companyName => "Pet Games";
        public static string identifier => "com.petgames.virtualpet";
        public static string bundleIdentifier => identifier;
        public static string version => "1.0";
        /// <summary>
        /// Fixed at LinuxPlayer, and internetReachability at NotReachable, whatever the machine,
        /// where Unity reports the real platform and network.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = 60;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Only prints the address, where Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("Opened URL: " + url);
        /// <summary>
        /// Sets a flag the host can read and prints a line, where Unity's Quit shuts the player
        /// down.
        /// </summary>
        public static void Quit() { quitRequested = true; Engine.Print("Application.Quit"); }
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, LinuxEditor, Android, IPhonePlayer, WindowsPlayer, OSXPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get; set; } = 320;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    // Nothing is drawn here: immediate-mode GUI calls do nothing.
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Print("Handheld.Vibrate");
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed identifier, where Unity gives one that differs between devices.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
        public static string deviceModel => "Stand-in";
    }

    // No Android here: a Java object does nothing; a call that returns nothing prints its method
    // and arguments (a call that repeats the one before, as a poll does, prints once), and an
    // intent prints the extras it was given. What a call returns is a default, or another such
    // object where a Java object is asked for; a static string field is its own name. No other
    // app is installed to launch: the package manager gives no launch intent.
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        readonly List<string> extras = new List<string>();
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        static T Result<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default;
        internal static string lastCall;
        static void Print(string method, object[] args)
        {
            string call = "Java " + method + "(" + string.Join(", ", args.Select(a => a is Array array ? "[" + string.Join(", ", array.Cast<object>()) + "]" : a)) + ")";
            if (call != lastCall) Engine.Print(call);
            lastCall = call;
        }
        public override string ToString() => extras.Count == 0 ? className : className + " {" + string.Join(", ", extras) + "}";
        public void Call(string method, params object[] args) => Print(method, args);
        public T Call<T>(string method, params object[] args)
        {
            if (method == "getLaunchIntentForPackage") return default;
            if (method == "putExtra") extras.Add(args[0] + ": " + args[1]);
            return Result<T>();
        }
        public void CallStatic(string method, params object[] args) => Print(method, args);
        public T CallStatic<T>(string method, params object[] args) => Result<T>();
        public T Get<T>(string field) => Result<T>();
        public T GetStatic<T>(string field) => typeof(T) == typeof(string) ? (T)(object)field : Result<T>();
        public void Set<T>(string field, T value) { }
        public void SetStatic<T>(string field, T value) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string item) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
}
