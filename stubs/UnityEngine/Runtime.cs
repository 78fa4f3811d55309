// Stands in for Unity's runtime services: Time, Screen, Application, Debug, PlayerPrefs (a file
// under persistentDataPath), Resources (files under dataPath/Resources), the asset types, the
// inspector attributes, AudioSource (prints what it plays), Camera, the 2D trigger boxes and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Plain writable fields here; in Unity, time and deltaTime are read-only and advance each
        /// frame.
        /// </summary>
        public static float time, deltaTime, timeScale = 1f;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WebGLPlayer, LinuxPlayer, WindowsPlayer, OSXPlayer }

    public enum SystemLanguage { English, French, German, Italian, Spanish, Portuguese, Russian, Japanese, Chinese }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier = "com.game.platformer";

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                // Takes the first word of the UI culture's English name, so "English (United
                // States)" gives English; Unity reads the device language instead.
                return Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open URL " + url);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Read()
        {
            if (!System.IO.File.Exists(File)) return new Dictionary<string, int>();
            return System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        static void Write(Dictionary<string, int> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each call rereads and rewrites the whole file at once, while Unity keeps prefs in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteAll()
        {
            Write(new Dictionary<string, int>());
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<Type, string[]> extensions = new Dictionary<Type, string[]>
        {
            { typeof(TextAsset), new[] { ".txt", ".xml", ".json", ".bytes", ".csv" } },
            { typeof(AudioClip), new[] { ".wav" } },
            { typeof(Sprite), new[] { ".png" } },
        };

        /// <summary>The file dataPath/Resources/path.* of a kind that T reads, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = extensions[typeof(T)].Select(e => Path.Combine(Application.dataPath, "Resources", path + e)).FirstOrDefault(System.IO.File.Exists);
            if (file == null) return null;
            Object asset;
            if (typeof(T) == typeof(TextAsset))
            {
                asset = new TextAsset { text = System.IO.File.ReadAllText(file) };
            }
            else if (typeof(T) == typeof(AudioClip))
            {
                byte[] wav = System.IO.File.ReadAllBytes(file);
                // Assumes a 44-byte WAV header and takes the byte rate from offset 28: 88244 bytes
                // at 88200 bytes/s give 1 s.
                asset = new AudioClip { length = (float)(wav.Length - 44) / BitConverter.ToInt32(wav, 28) };
            }
            else
            {
                asset = new Sprite();
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return (T)asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        /// <summary>
        /// Nothing sounds in this stub and Play only prints the clip name; playback counts as over
        /// once Time.time passes the clip length, unless it loops.
        /// </summary>
        public bool isPlaying { get { return playing && (loop || Time.time < startTime + clip.length); } }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
            Console.WriteLine("♪ " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Camera : Behaviour
    {
        public float aspect;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal abstract bool Overlaps(Collider2D other);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        Vector2 Center { get { return (Vector2)transform.position + offset; } }
        Vector2 Half { get { return new Vector2(size.x * Mathf.Abs(transform.localScale.x) / 2, size.y * Mathf.Abs(transform.localScale.y) / 2); } }

        internal override bool Overlaps(Collider2D other)
        {
            BoxCollider2D box = (BoxCollider2D)other;
            // Axis-aligned test that ignores rotation; boxes that only touch at their edges do not
            // overlap.
            return Mathf.Abs(Center.x - box.Center.x) < Half.x + box.Half.x && Mathf.Abs(Center.y - box.Center.y) < Half.y + box.Half.y;
        }
    }

    public static class Social
    {
        /// <summary>The platform that answers; set by the sign-in service's Activate.</summary>
        public static ISocialPlatform Active;

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Unity's scene loading; MainScene builds the one scene, so nothing here is called.</summary>
    public static class SceneManager
    {
    }
}
