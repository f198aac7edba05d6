// The Unity engine stand-in: the frame loop, scenes, input and logging. Host is the player's and
// editor's part as this stand-in's own small API, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly Dictionary<int, Action> scenes_ = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods_ = new Dictionary<(Type, string), MethodInfo>();
        private static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines_ = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> nextPressed_ = new HashSet<KeyCode>();
        internal static int sceneToLoad = -1;

        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int scene { get; private set; }
        public static bool quit;

        public static void Register(int buildIndex, Action build) => scenes_[buildIndex] = build;

        // An object that stays out of the scene, to be instantiated.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        // Sets a field by name, private ones too, as the scene's serialized values do.
        public static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // The key is down in the next frame only.
        public static void Press(KeyCode key) => nextPressed_.Add(key);

        // Clears the scene and builds the one registered under the build index, at once.
        public static void Load(int buildIndex)
        {
            roots.Clear();
            doomed.Clear();
            routines_.Clear();
            Physics.Reset();
            sceneToLoad = -1;
            scene = buildIndex;
            scenes_[buildIndex]();
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !quit; ++i)
                Frame();
        }

        // Start, FixedUpdate, the physics step, Update, coroutines, LateUpdate, then what the frame left.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            pressed = nextPressed_;
            nextPressed_ = new HashSet<KeyCode>();
            // FixedUpdate runs exactly once per frame here, while Unity runs it on a fixed
            // timestep, zero or more times per frame.
            Send("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Send("Update");
            var routines = routines_;
            routines_ = new List<(MonoBehaviour, IEnumerator, float)>();
            foreach (var r in routines)
            {
                if (!r.owner.gameObject.activeInHierarchy)
                    continue;
                if (r.at > Time.time)
                    routines_.Add(r);
                else
                    StartCoroutine(r.owner, r.routine);
            }
            Send("LateUpdate");
            foreach (GameObject g in doomed)
            {
                if (g.transform.parent != null)
                    g.transform.parent.children.Remove(g.transform);
                RemoveRoot(g);
            }
            doomed.Clear();
            pressed.Clear();
            if (sceneToLoad >= 0)
                Load(sceneToLoad);
        }

        internal static void AddRoot(GameObject g)
        {
            roots.Add(g);
            g.inScene = true;
        }

        internal static void RemoveRoot(GameObject g)
        {
            roots.Remove(g);
            g.inScene = false;
        }

        // The components of the active objects under the given roots, by default the scene's.
        internal static List<T> Components<T>(params GameObject[] from) where T : class
        {
            var found = new List<T>();
            foreach (GameObject g in from.Length > 0 ? from : roots.ToArray())
                Collect(g, found);
            return found;
        }

        private static void Collect<T>(GameObject g, List<T> found) where T : class
        {
            if (!g.activeSelf)
                return;
            found.AddRange(g.components.OfType<T>());
            foreach (Transform child in g.transform.children)
                Collect(child.gameObject, found);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines_.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Every live script gets Start before its first message, then the message.
        private static void Send(string message)
        {
            List<MonoBehaviour> all = Components<MonoBehaviour>();
            foreach (MonoBehaviour b in all)
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in all)
                if (b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
                if (target.activeInHierarchy)
                    Call(b, message, argument);
        }

        // Finds the message by name, private ones too; a script's exception is logged, as Unity does.
        internal static void Call(object target, string message, params object[] arguments)
        {
            Type type = target.GetType();
            if (!methods_.TryGetValue((type, message), out MethodInfo method))
                methods_[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame advances time by a fixed 0.02 here, while Unity's deltaTime varies with the
        /// frame rate.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Only Space and Escape exist in this stub, unlike Unity's full set of keys.
    /// </summary>
    public enum KeyCode { Space, Escape }

    public static class Input
    {
        /// <summary>
        /// An axis name that was never set gives 0 here, while Unity reports an axis that is not
        /// set up as an error.
        /// </summary>
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float value) ? value : 0;
        /// <summary>
        /// Any nonzero value under the name counts as held here, with no separate button state as
        /// in Unity.
        /// </summary>
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetKeyDown(KeyCode key) => Host.pressed.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Host.quit = true;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;
    }
}
