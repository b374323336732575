// Stand-in for the Unity player loop: the frame driver of this stand-in (not a Unity API), with Time
// and Input as it sets them. One Frame runs Starts, Updates, coroutines, invokes, then deferred destroys
// (OnDisable, then OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float step = 0.05f;
        public static bool quit;
        public static readonly List<string> log = new List<string>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frame;

        /// <summary>What the stand-ins print: written out and kept for a test to read.</summary>
        public static void Log(string text)
        {
            log.Add(text);
            Console.WriteLine(text);
        }

        /// <summary>Drops every object and pending call: a new empty scene at time 0.</summary>
        public static void Reset()
        {
            roots.Clear(); destroys.Clear(); invokes.Clear(); nextFrame.Clear(); routines.Clear(); log.Clear();
            Time.time = 0f; Time.deltaTime = 0f; Time.timeScale = 1f;
            quit = false;
            Input.Set(KeyCode.None, false, false, Vector3.zero);
        }

        /// <summary>Runs one frame with this input; the mouse stays where it was when none is given.</summary>
        public static void Frame(KeyCode key = KeyCode.None, bool mouseDown = false, bool mouseUp = false, Vector3? mouse = null, bool overUI = false)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.Set(key, mouseDown, mouseUp, mouse ?? Input.mousePosition);
            EventSystems.EventSystem.current.overUI = overUI;
            Action[] later = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in later) a();

            List<MonoBehaviour> live = All<MonoBehaviour>();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Run(b, "Start"); }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled) Run(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.done && r.frame < frame && Time.time >= r.until) r.Step();
            }
            routines.RemoveAll(r => r.done);
            foreach (Call c in invokes.ToArray())
            {
                if (Time.time < c.time) continue;
                invokes.Remove(c);
                if (!c.owner.destroyed) Run(c.owner, c.method);
            }
            Object[] dead = destroys.ToArray();
            destroys.Clear();
            foreach (Object o in dead)
            {
                // Only a GameObject is destroyed here; Destroy on a component is dropped, where
                // Unity removes that component.
                if (o is GameObject go && !go.destroyed) Kill(go);
            }
            Input.Set(KeyCode.None, false, false, Input.mousePosition);
        }

        /// <summary>Components of type T on go (withSelf: even when inactive) and its active children, depth first.</summary>
        internal static void Collect<T>(GameObject go, List<T> found, bool withSelf)
        {
            if (go.destroyed || (!withSelf && !go.active)) return;
            foreach (Component c in go.components)
            {
                if (c is T t) found.Add(t);
            }
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, found, false);
        }

        /// <summary>The components of type T on every object active in the scene.</summary>
        public static List<T> All<T>()
        {
            var found = new List<T>();
            foreach (GameObject root in roots.ToArray()) Collect(root, found, false);
            return found;
        }

        internal static void Changed(GameObject go, bool active)
        {
            if (go.destroyed || go.activeInHierarchy != active) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || go.activeInHierarchy != active) continue;
                if (active) Wake(b);
                else if (b.awoken)
                {
                    StopRoutines(b);
                    if (b.enabled) Run(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active) Changed(child.gameObject, active);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Run(b, "Awake");
            }
            if (b.isActiveAndEnabled) Run(b, "OnEnable");
        }

        static void Kill(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                go.active = false;
                Changed(go, false);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            else roots.Remove(go);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (!(c is MonoBehaviour b)) continue;
                StopRoutines(b);
                if (b.awoken) Run(b, "OnDestroy");
            }
            foreach (Transform child in go.transform.children) Mark(child.gameObject);
        }

        /// <summary>Calls a message method (Awake, Start, Update...) or an invoked one, public or private.</summary>
        static void Run(MonoBehaviour b, string name)
        {
            string key = b.GetType().FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                // A message method that returns IEnumerator, such as IEnumerator Start, is called
                // but its iterator is never stepped here; Unity runs it as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Log("Exception in " + key + ": " + e.InnerException);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            routines.Add(r);
            r.Step();
            return new Coroutine();
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines)
            {
                if (r.owner == owner) r.done = true;
            }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public int frame;
            public float until;
            public bool done;

            public void Step()
            {
                if (!it.MoveNext()) { done = true; return; }
                frame = Engine.frame;
                // Any yield other than WaitForSeconds, a yielded Coroutine or nested IEnumerator
                // included, only waits one frame here; Unity waits for a yielded coroutine to
                // finish.
                until = it.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            }
        }

        internal class Call
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float time;
            public Call(MonoBehaviour owner, string method, float time) { this.owner = owner; this.method = method; this.time = time; }
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        static KeyCode key;
        static bool down, up;
        public static Vector3 mousePosition { get; private set; }

        internal static void Set(KeyCode k, bool mouseDown, bool mouseUp, Vector3 mouse)
        {
            key = k; down = mouseDown; up = mouseUp; mousePosition = mouse;
        }

        public static bool GetKeyDown(KeyCode k) { return k != KeyCode.None && k == key; }
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 are never down, unlike in Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    /// <summary>
    /// KeyCode has only these members here, far fewer than Unity's.
    /// </summary>
    public enum KeyCode { None, A, B, Escape }
}
