// Stand-in for the Unity engine (not rebuilt): values, components and services the scripts call, with
// only the members they use. Texts, sounds, URLs and logs are printed as a player would see and hear them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * part, current.y + (target.y - current.y) * part, current.z + (target.z - current.z) * part);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;
    }

    public struct Rect
    {
        private float x;
        private float y;
        private float width;
        private float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector3 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
    }

    public class Animation : Component
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Play starts the component's default
        /// animation.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public class TextMesh : Component
    {
        private string shown;

        public string text
        {
            get { return shown; }
            set { Engine.Show(this, ref shown, value); }
        }
    }

    public class AudioSource : Component
    {
        public bool mute;

        public void Play()
        {
            if (!mute)
            {
                Engine.Say("[sound] " + Engine.PathOf(gameObject));
            }
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which stops the clip that is playing.
        /// </summary>
        public void Stop()
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Camera
    {
        public static readonly Camera main = new Camera();

        /// <summary>
        /// The board is drawn flat to the screen, so a world point has the screen point's x and y.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, unlike Unity, whose Screen.width and height are
        /// read-only and give the current resolution.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool down;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // In this stub only button 0 can ever read as pressed, unlike Unity, which also
            // reports buttons 1 and 2.
            return button == 0 && down;
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    /// <summary>
    /// Kept for the run of the process; an unset key reads 0 or the empty string.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static int GetInt(string key)
        {
            return ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static string GetString(string key)
        {
            return strings.TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            strings[key] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Say("[log] " + message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Engine.Say("[url] " + url);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string shown;

        public string text
        {
            get { return shown; }
            set { Engine.Show(this, ref shown, value); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame, destroys every object not kept and builds scene sceneBuildIndex.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.SceneToLoad = sceneBuildIndex;
        }
    }
}
