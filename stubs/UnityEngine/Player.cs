// Stand-in for the engine's (UnityEngine) player services: Time, Input, Event, Screen, Application,
// Resources, Debug, and the built-in components Camera, Renderer, Collider and AudioSource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public const float frameTime = 1f / 60f;
        public static float timeScale = 1;
        public static float time, unscaledTime;
        public static int frameCount;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Each frame counts as exactly 1/60 s times timeScale, whatever time has really passed,
        /// whereas Unity's deltaTime is the measured frame time.
        /// </summary>
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : frameTime * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public enum KeyCode { None, Space, A, D, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum EventType { mouseDown, mouseUp, mouseDrag }
    public enum RuntimePlatform { Android }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public int fingerId;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Queue<Touch?> touchFrames = new Queue<Touch?>();
        static Touch? touch;
        public static Vector3 acceleration;

        // Fed by the host.
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void QueueTouch(Touch? t) { touchFrames.Enqueue(t); }
        internal static void BeginFrame() { touch = touchFrames.Count > 0 ? touchFrames.Dequeue() : null; }
        internal static void Reset() { held.Clear(); touchFrames.Clear(); touch = null; acceleration = Vector3.zero; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        /// <summary>
        /// The index is ignored and there is at most one touch; Unity throws for an index out of
        /// range.
        /// </summary>
        public static Touch GetTouch(int i) { return touch.Value; }
        public static Touch[] touches { get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; } }
        // The mouse's x move in this frame, a tenth of its pixels.
        public static float GetAxis(string axis)
        {
            return axis == "Mouse X" && touch.HasValue ? touch.Value.deltaPosition.x / 10f : 0f;
        }
    }

    public class Event
    {
        public EventType type;
        public Vector2 mousePosition;
        public static Event current;
        public static void Queue(EventType type, Vector2 position) { Engine.guiEvents.Add(new Event { type = type, mousePosition = position }); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields, whereas Unity's Screen.width and height are read-only
        /// properties.
        /// </summary>
        public static int width = 640, height = 1024;
        public static int sleepTimeout;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate;
        public static string loadedLevelName = "";
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.pendingAsync = new AsyncOperation { scene = name };
        }
        public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class TextAsset : Object { public string text; }
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The folder of text resources (the game's src/Resources).</summary>
        public static string folder;

        public static void Register(string path, Object asset)
        {
            var go = asset as GameObject;
            if (go != null) Engine.MakeAsset(go);
            assets[path] = asset;
        }
        internal static void Clear() { assets.Clear(); }

        public static Object Load(string path) { return Load(path, null); }
        /// <summary>
        /// A path with no asset or file still returns a placeholder object here, where Unity gives
        /// null.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            Object o;
            if (assets.TryGetValue(path, out o)) return o;
            string file = folder == null ? null : new[] { ".xml", ".txt", "" }.Select(e => Path.Combine(folder, path + e)).FirstOrDefault(File.Exists);
            if (file != null) return new TextAsset { name = path, text = File.ReadAllText(file) };
            // Missing art: a blank placeholder named after its path.
            o = (Object)Activator.CreateInstance(type ?? typeof(AudioClip));
            o.name = path;
            return o;
        }
        /// <summary>
        /// This does nothing, whereas Unity's version unloads assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                var go = Engine.SceneObjects().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>());
                return go ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>The size of the object's placeholder sprite at scale 1.</summary>
        public Vector2 size = new Vector2(10, 10);
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Bounds bounds { get { var r = renderer; return r ? r.bounds : new Bounds(transform.position, Vector3.zero); } }
    }
    public class BoxCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        bool playing, paused;
        public bool isPlaying { get { return playing && !paused; } }
        /// <summary>
        /// Play never ends by itself: isPlaying stays true until Stop or Pause, whereas Unity stops
        /// a non-looping clip at its end.
        /// </summary>
        public void Play() { playing = true; paused = false; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
    }
}
