// Stand-in for Unity's frame loop, which its API has no name for, and for Time, Screen, PlayerPrefs (kept in
// memory), Application and Debug. play/ and the tests run frames through Engine.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static float fixedTime;

        public static bool hasQuit { get; internal set; }

        public static void Clear()
        {
            objects.Clear();
            destroys.Clear();
            hasQuit = false;
            Time.time = 0;
            Time.timeScale = 1;
            fixedTime = 0;
        }

        /// <summary>
        /// An object that stays out of the running scene, with its children, until it is instantiated.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.prefab = true;
            return prefab;
        }

        public static void Run(float step, float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step) && !hasQuit; i++)
            {
                Time.deltaTime = step * Time.timeScale;
                Time.time += Time.deltaTime;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
                foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
                // Here the fixed steps run after Update, unlike Unity, where a frame's FixedUpdate
                // calls come before its Update.
                for (fixedTime += Time.deltaTime; fixedTime >= 0.02f; fixedTime -= 0.02f)
                {
                    foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
                }
                foreach (GameObject g in Live())
                {
                    NavMeshAgent agent = g.GetComponent<NavMeshAgent>();
                    if (agent != null && agent.enabled && !agent.stopped)
                    {
                        Vector3 way = agent.destination - g.transform.position;
                        float length = Math.Min(way.magnitude, agent.speed * Time.deltaTime);
                        if (length > 0) g.transform.position = g.transform.position + way * (length / way.magnitude);
                    }
                }
                foreach (KeyValuePair<Object, float> due in destroys.FindAll(d => d.Value <= Time.time + 0.0001f))
                {
                    destroys.Remove(due);
                    DestroyNow(due.Key);
                }
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject)
            {
                GameObject g = (GameObject)obj;
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                g.transform.Attach(null);
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
            }
            obj.destroyed = true;
        }

        internal static List<GameObject> Live() { return objects.FindAll(g => g.live); }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in Live())
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) behaviours.Add((MonoBehaviour)c);
                }
            }
            return behaviours;
        }

        internal static void Call(MonoBehaviour b, string methodName)
        {
            if (b.destroyed || (methodName != "Awake" && !b.enabled)) return;
            MethodInfo method = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null) return;
            try
            {
                Invoke(b, method, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void Invoke(Component c, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 800 by 480 here, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 800; } }

        public static int height { get { return 480; } }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are stored, and they live in memory for one run, unlike Unity's PlayerPrefs,
        /// which persist between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) { return ints.ContainsKey(key) ? ints[key] : defaultValue; }

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        /// <summary>
        /// Quit only sets hasQuit, which stops Run from stepping further, unlike Unity, which
        /// closes the player.
        /// </summary>
        public static void Quit() { Engine.hasQuit = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
