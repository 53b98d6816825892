// Stand-ins for the Unity engine's services that a device or the player gives: time, touch
// input, the screen and camera, the app's data folder and browser, the log, rendering, sound and
// physics colliders. Nothing is drawn or played: each keeps what it is given, so that the host
// and the tests can read it.
using System.Collections.Generic;

namespace UnityEngine
{
    // Scaled time, advanced by Engine.Frame.
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host adds this frame's touches; Engine.Frame clears them when the frame ends.
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen
    {
        public static int width = 1080;
    }

    public static class Application
    {
        private static string dataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "/unity-game";

        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        // There is no browser here: the address is reported instead.
        public static void OpenURL(string url) => System.Console.WriteLine("[browser] open " + url);
    }

    public static class Debug
    {
        // The host may silence the game's log.
        public static bool logEnabled = true;

        public static void Log(object message)
        {
            if (logEnabled) System.Console.WriteLine(message);
        }

        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogError(object message) => Log("Error: " + message);
    }

    // A plain projection: 100 pixels a unit, the camera's position at the screen's centre.
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * 100f + Screen.width / 2f, d.y * 100f + 960f, d.z);
        }
    }

    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public string sortingLayerName;
        public readonly Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => played.Add(clip);
    }

    // A plain circle of this radius around the object's position.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }
}
