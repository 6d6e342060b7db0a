// Stand-in for the Unity engine (Time, Debug, Input, PlayerPrefs, Application, SceneManager,
// Random): static services on simulated time, prefs in memory, URLs and quits recorded. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Advances only when the simulation calls Advance, unlike Unity, where it follows the real
        /// clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            realtimeSinceStartup = 0f;
        }

        internal static void Advance(float dt)
        {
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Engine.Log.Add(line);
            if (Engine.Echo)
            {
                Console.WriteLine("  [log] " + line);
            }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>The host presses a key: GetKeyDown reports it during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the life of the process, unlike Unity, which keeps them
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Application
    {
        /// <summary>The build index of the scene that was loaded last.</summary>
        public static int loadedLevel { get; internal set; }

        /// <summary>Every address that OpenURL was asked to open.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static bool quitRequested { get; private set; }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL " + url);
        }

        /// <summary>
        /// Only sets a flag and logs, unlike Unity, where a built player closes.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        internal static void Reset()
        {
            loadedLevel = 0;
            openedURLs.Clear();
            quitRequested = false;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Starts from the fixed seed 0, so runs repeat, unlike Unity, which seeds its generator
        /// differently at startup.
        /// </summary>
        static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the current frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
