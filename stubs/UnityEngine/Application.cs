// Stand-in for Unity's application, time, screen, legacy GUI, legacy animation and Android bridge: plain
// values, a fixed 60 frames a second, a 1242 x 2208 screen, and one printed line for each outside effect
// (Application.OpenURL, each AndroidJavaObject.CallStatic), as there is no phone here.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string loadedLevelName = string.Empty;

        /// <summary>The folder named by GAME_DATA_DIR, else ./save; created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name) { Engine.LoadScene(name); }

        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Screen
    {
        public static int width { get { return 1242; } }
        public static int height { get { return 2208; } }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
    }

    public static class GUIUtility
    {
        /// <summary>Nothing is drawn here, so the GUI matrix has nothing to rotate.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4 }

    public class Animator : Behaviour { }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// Returns an empty curve and ignores all four arguments, unlike Unity, which builds a
        /// curve with keys at the two given points.
        /// </summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(); }
    }

    public class AnimationClip : Object
    {
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// AddEvent and SetCurve keep nothing in this stub, whereas Unity stores the event and the
        /// curve on the clip.
        /// </summary>
        public void AddEvent(AnimationEvent evt) { }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }

    public class Animation : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, AnimationClip> clips = new System.Collections.Generic.Dictionary<string, AnimationClip>();
        public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out var c) ? c : null; }
        public void RemoveClip(AnimationClip clip) { foreach (var k in clips.Where(kv => kv.Value == clip).Select(kv => kv.Key).ToList()) clips.Remove(k); }
        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        /// <summary>
        /// Only reports whether a clip is stored under that name: nothing is animated and mode is
        /// ignored, unlike Unity, which starts playing the clip.
        /// </summary>
        public bool Play(string animation, PlayMode mode) { return clips.ContainsKey(animation); }
    }

    /// <summary>Stands for a Java object on the phone: each CallStatic prints the class, method and arguments.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            var shown = args.Select(a => a is string s ? "\"" + s + "\"" : a is AndroidJavaObject j ? j.className : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
            Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", shown) + ")");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}
