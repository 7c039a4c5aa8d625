// Stand-in for the game engine's services and built-in components: time, input, screen, saved preferences,
// logging, physics and audio components, and renderer assets that keep what they are given and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeScale = 1;
        public static int frameCount;
        /// <summary>
        /// Read-only here and equal to Engine.FrameTime, unlike Unity, where fixedDeltaTime can be
        /// set and is independent of the frame time.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.Touches.Count; } }
        public static Touch[] touches { get { return Engine.Touches.ToArray(); } }
        public static Touch GetTouch(int index) { return Engine.Touches[index]; }
        public static Vector3 acceleration { get { return Engine.Acceleration; } }
        public static bool GetKeyUp(KeyCode key) { return Engine._keysUp.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float v;
            return Engine.Axes.TryGetValue(axisName, out v) ? v : 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields in this stub, unlike Unity, where width and height are read-only
        /// and give the real window size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string loadedLevelName { get { return Engine.SceneName; } }

        // Set GAME_DATA_DIR to keep a run's saves apart.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".construction-game");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Only logs the address, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Opening " + url); }

        // Takes effect at the end of the first frame after Engine.LoadTime has passed.
        public static void LoadLevel(string name)
        {
            Engine._pendingScene = name;
            Engine._loadAt = Time.unscaledTime + Engine.LoadTime;
        }

        public static bool isLoadingLevel { get { return Engine._pendingScene != null; } }
    }

    public static class PlayerPrefs
    {
        internal static string _path;
        static Dictionary<string, string> _values;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (_path != path)
                {
                    _path = path;
                    _values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        /// <summary>
        /// Each Set writes the whole store to PlayerPrefs.json at once, while Unity writes on Save
        /// or on quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static void Save() { string json = JsonSerializer.Serialize(Values); File.WriteAllText(_path, json); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Social
    {
        // The leaderboard service is not here: every report fails.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Leaderboard " + board + ": score " + score + " not reported (no service)");
            callback(false);
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation, isKinematic;
    }

    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Camera : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool playing;

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float _endsAt = -1;

        // Stays true until the clip's length has passed.
        public bool isPlaying { get { return _endsAt >= 0 && (loop || Time.unscaledTime < _endsAt); } }

        public void Play()
        {
            _endsAt = Time.unscaledTime + (clip == null ? 0 : clip.length);
            Debug.Log("Playing " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop() { _endsAt = -1; }
        public void PlayOneShot(AudioClip c) { Debug.Log("Playing once " + (c == null ? "nothing" : c.name)); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public void SetTexture(string property, Texture texture) { Properties[property] = texture; }
        public void SetFloat(string property, float value) { Properties[property] = value; }
    }

    public static class Graphics
    {
        public static Material LastMaterial;
        public static int Blits;

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            LastMaterial = mat;
            Blits++;
        }
    }

    public static class GUI
    {
        // What was drawn this frame, for the host's screen listing.
        public static readonly List<KeyValuePair<Rect, Texture>> Drawn = new List<KeyValuePair<Rect, Texture>>();

        public static void DrawTexture(Rect position, Texture image) { Drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string Item;

        public ContextMenu(string itemName) { Item = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped here, so nothing adds the required component the way Unity does when
        /// the component is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _floats[name] = value;
            // Always reports success, even for a name the mixer does not expose, where Unity
            // returns false.
            return true;
        }

        public bool GetFloat(string name, out float value) { return _floats.TryGetValue(name, out value); }
    }
}
