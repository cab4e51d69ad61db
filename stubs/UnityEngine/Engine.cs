// Stand-in for the Unity player: the loop that the host runs one frame at a time, and the
// engine's static services that the scripts call (Time, Input, Application, PlayerPrefs,
// Debug, Mathf, Random). Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// True once Application.Quit has ended the loop.
        /// </summary>
        public static bool Ended { get; private set; }

        /// <summary>
        /// An empty scene, time 0, no input; PlayerPrefs are read again from their file.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.keyPressed = null;
            Input.fingerDown = false;
            Application.quitting = Ended = false;
            PlayerPrefs.values = null;
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
        }

        /// <summary>
        /// One frame: Awake for new components, then Start, then Update, each on active objects.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Component component in Live<Component>().Where(c => !c.awakeSent))
            {
                component.awakeSent = true;
                Send(component, "Awake");
            }
            foreach (Behaviour behaviour in Live<Behaviour>().Where(b => b.enabled && !b.startSent))
            {
                behaviour.startSent = true;
                Send(behaviour, "Start");
            }
            foreach (Behaviour behaviour in Live<Behaviour>())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            Input.keyPressed = null;
            if (Application.quitting && !Ended)
            {
                Live<Behaviour>().Where(b => b.enabled).ToList().ForEach(b => Send(b, "OnDisable"));
                Ended = true;
            }
        }

        /// <summary>
        /// Tells every behaviour that the scene has loaded.
        /// </summary>
        public static void LevelLoaded()
        {
            Live<Behaviour>().ForEach(b => Send(b, "OnLevelWasLoaded"));
        }

        // The scripts' lifecycle methods are private, so they are found by name; an exception is
        // logged and the loop goes on, as in the engine.
        static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host: the key pressed in this frame, and whether the finger is down.
        /// </summary>
        public static KeyCode? keyPressed;
        public static bool fingerDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return keyPressed == key;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && fingerDown;
        }
    }

    public static class Application
    {
        internal static bool quitting;

        /// <summary>
        /// Ends the loop after this frame.
        /// </summary>
        public static void Quit()
        {
            quitting = true;
        }
    }

    /// <summary>
    /// Settings kept in memory, read from a small text file (one key=value a line) the first time
    /// and written back by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path;
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// A whole number from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
