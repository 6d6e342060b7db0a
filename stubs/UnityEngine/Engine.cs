// Stand-in for the Unity engine: the host's loop with simulated time (nothing sleeps or reads the
// clock), message dispatch by name, coroutines, Invoke, Destroy and scene loading. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: runs frames and loads the registered scenes.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static int pendingScene = -1;
        internal static int frame;

        /// <summary>Everything that Debug.Log and the stand-ins logged, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Also writes each log line to the console.</summary>
        public static bool Echo;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        /// <summary>Clears every object, scene, pref, key and clock: a fresh start of the host.</summary>
        public static void Reset()
        {
            // Destroyed, so that statics still holding them (exit.instanc) see null.
            foreach (GameObject go in objects.ToArray())
            {
                Remove(go);
            }
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            Log.Clear();
            pendingScene = -1;
            frame = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            Random.InitState(0);
        }

        /// <summary>Registers the builder of a scene's objects under its build index.</summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>Loads a scene now: all but DontDestroyOnLoad objects go, the builder runs.</summary>
        public static void LoadScene(int buildIndex)
        {
            Action build;
            if (!scenes.TryGetValue(buildIndex, out build))
            {
                Debug.Log("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.transform.root.gameObject.keepOnLoad)
                {
                    Remove(go);
                }
            }
            Application.loadedLevel = buildIndex;
            build();
        }

        internal static void RequestScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        /// <summary>Runs frames of dt seconds until that many seconds of real time have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            float end = Time.realtimeSinceStartup + seconds - dt / 2f;
            while (Time.realtimeSinceStartup < end)
            {
                Step(dt);
            }
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, Invokes, LateUpdate, end of
        /// frame, Destroys, then a pending scene load.</summary>
        public static void Step(float dt = 0.02f)
        {
            frame++;
            Time.Advance(dt);
            Input.NextFrame();
            // Components added since the last frame get OnEnable here, a frame late, where Unity
            // sends Awake and OnEnable as soon as a component is added; this stub never sends
            // Awake.
            foreach (Component c in AllComponents())
            {
                if (!c.live)
                {
                    c.live = true;
                    c.RefreshEnabled();
                }
            }
            foreach (Component c in AllComponents())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.started && b.activeAndEnabled)
                {
                    b.started = true;
                    var routine = Call(b, "Start", null, false) as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine((MonoBehaviour)b, routine, null);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame while time is scaled above zero, unlike
            // Unity, which runs it as many times as fixed steps fit into the frame's time, zero
            // times included.
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            Resume(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due <= Time.time + 1e-4f)
                {
                    invokes.Remove(i);
                    if (i.owner)
                    {
                        Call(i.owner, i.method, null, false);
                    }
                }
            }
            Broadcast("LateUpdate");
            Resume(true);
            foreach (Object o in pendingDestroy.ToArray())
            {
                Remove(o);
            }
            pendingDestroy.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        static List<Component> AllComponents()
        {
            var all = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                all.AddRange(go.components);
            }
            return all;
        }

        static void Broadcast(string message)
        {
            foreach (Component c in AllComponents())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.started && b.activeAndEnabled)
                {
                    Call(b, message, null, false);
                }
            }
        }

        /// <summary>
        /// Removal sends neither OnDisable nor OnDestroy, though Unity calls both on a destroyed
        /// script.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, null, null);
                }
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, null, null);
                }
            }
            go.destroyed = true;
            go.transform.SetParentKeepLocal(null);
            objects.Remove(go);
        }

        /// <summary>Calls a method by name, private ones included, handing on the value with
        /// ordinary numeric widening, except that an int reaches a float parameter read bitwise, as
        /// in Unity. Returns what it returned, or null with no such method.</summary>
        internal static object Call(Component target, string name, object value, bool hasValue)
        {
            Type type = target.GetType();
            MethodInfo[] found;
            string key = type.FullName + ":" + name;
            if (!methods.TryGetValue(key, out found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                methods[key] = found;
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && !hasValue)
                {
                    return Invoke(m, target, null);
                }
                if (ps.Length == 1 && hasValue)
                {
                    Type p = ps[0].ParameterType;
                    object arg = value;
                    if (value is int && p == typeof(float))
                    {
                        arg = BitConverter.Int32BitsToSingle((int)value);
                    }
                    else if (value != null && !p.IsInstanceOfType(value) && p.IsPrimitive && value is IConvertible)
                    {
                        arg = Convert.ChangeType(value, p);
                    }
                    return Invoke(m, target, new[] { arg });
                }
            }
            if (found.Length == 0)
            {
                return null;
            }
            // A message without its value reaches a method that takes one, and the reverse.
            ParameterInfo[] takes = found[0].GetParameters();
            return Invoke(found[0], target, takes.Length == 0 ? null : new object[] { takes[0].HasDefaultValue ? takes[0].DefaultValue : null });
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity reports this as an error; the stub writes it as an ordinary log line.
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.frame = frame;
            co.wait = co.routine.Current;
            if (co.wait is WaitForSeconds)
            {
                co.resumeAt = Time.time + ((WaitForSeconds)co.wait).seconds;
            }
            else if (co.wait is WaitForSecondsRealtime)
            {
                co.resumeAt = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)co.wait).seconds;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool due;
                if (co.wait is WaitForSeconds)
                {
                    due = Time.time >= co.resumeAt - 1e-4f;
                }
                else if (co.wait is WaitForSecondsRealtime)
                {
                    due = Time.realtimeSinceStartup >= co.resumeAt - 1e-4f;
                }
                else
                {
                    // Any other yielded value, such as a nested Coroutine or IEnumerator, waits
                    // just one frame here, while Unity waits for a nested routine to finish.
                    due = endOfFrame || co.frame < frame;
                }
                if (due)
                {
                    Advance(co);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.owner, owner) && (method == null || co.method == method) && (routine == null || ReferenceEquals(co.routine, routine)))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }
}
