// Stand-in for the Unity engine: the frame loop (not a Unity type; the host and the tests drive it),
// Time, Input (set by the host or a test), KeyCode and Debug (to the console).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double time)> pendingDestroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Called by Reset, so other stand-ins can clear their statics.
        internal static event Action resetting;

        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Exceptions thrown by messages and coroutines (logged as Unity does, and kept here for tests).
        public static List<Exception> Errors { get; } = new List<Exception>();

        // One frame: Start, input, Update, coroutines, LateUpdate, destroys.
        public static void Frame(float deltaTime = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.timeD += Time.deltaTime;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runnable(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
            Input.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runnable(mb) && mb.started) Call(mb, "Update");
            RunCoroutines();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runnable(mb) && mb.started) Call(mb, "LateUpdate");
            for (int pass = 0; pass < 10; pass++)
            {
                var ready = pendingDestroys.Where(p => p.time <= Time.timeD).ToList();
                if (ready.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.time <= Time.timeD);
                foreach (var p in ready) if (p.obj) DestroyNow(p.obj);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void RunFrames(int n, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < n; i++) Frame(deltaTime);
        }

        public static void RunSeconds(float seconds, float deltaTime = 1f / 30f) => RunFrames((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);

        // Runs frames until the condition holds (sleeping 1 ms between frames so outside work such as a
        // web request can finish); returns whether it held within maxFrames.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame(deltaTime);
                Thread.Sleep(1);
            }
            return condition();
        }

        // Destroys everything in the scene and clears the engine's statics (for tests).
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go && go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            resetting?.Invoke();
        }

        static bool Runnable(MonoBehaviour mb) => !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy;

        internal static void ScheduleDestroy(Object obj, double time) => pendingDestroys.Add((obj, time));

        internal static void AddToScene(GameObject root)
        {
            MarkInScene(root);
            if (root.activeInHierarchy) Activate(root);
        }

        static void MarkInScene(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) behaviours.Add(mb);
            foreach (Transform child in go.transform.children) MarkInScene(child.gameObject);
        }

        // Awake (once) and OnEnable (if enabled), as when a component becomes active.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeSelfFlag || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                Disable(mb);
                StopCoroutines(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, mb)) co.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.inScene && go.activeInHierarchy) Deactivate(go);
                Transform p = go.transform.parent;
                DestroyTree(go);
                p?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Transform))
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        static void DestroyBehaviour(MonoBehaviour mb)
        {
            Disable(mb);
            StopCoroutines(mb);
            if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            mb.destroyed = true;
        }

        // Calls a parameterless message method by name (public or not, declared on the type or a base).
        internal static object Call(object target, string message)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogException(e);
        }

        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = top.Current;
                co.waitFrame = Time.frameCount;
                if (co.waitFor is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool ready;
                switch (co.waitFor)
                {
                    case WaitForSeconds _: ready = Time.frameCount > co.waitFrame && Time.time >= co.resumeTime; break;
                    case AsyncOperation op: ready = op.isDone; break;
                    case Coroutine other: ready = other.done; break;
                    default: ready = Time.frameCount > co.waitFrame; break;
                }
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public static class Time
    {
        internal static double timeD;

        public static float deltaTime { get; internal set; }
        public static float time => (float)timeD;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = 0;
            deltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    // Mouse button 0 and keys; the host or a test sets them with SetMouse and PressKey before a frame.
    public static class Input
    {
        static bool wantDown;
        static bool held;
        static bool down;
        static bool up;
        static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// touchCount is fixed at 0 in this stub, so no touch is ever reported, unlike Unity, which
        /// counts the fingers currently on a touch screen.
        /// </summary>
        public static int touchCount => 0;

        /// <summary>
        /// Only button 0 is tracked here: any other button index gives false, whereas Unity also
        /// reports the right and middle buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        // Host/test: the mouse is at pos, button 0 down or not, from the next frame on.
        public static void SetMouse(Vector3 pos, bool isDown)
        {
            mousePosition = pos;
            wantDown = isDown;
        }

        // Host/test: the key goes down in the next frame and up in the frame after.
        public static void PressKey(KeyCode key) => pending.Add(key);

        internal static void BeginFrame()
        {
            down = wantDown && !held;
            up = !wantDown && held;
            held = wantDown;
            keysUp = keysDown;
            keysDown = pending;
            pending = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            wantDown = held = down = up = false;
            pending.Clear();
            keysDown.Clear();
            keysUp.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is declared in this stub, unlike Unity's KeyCode, which names every key and
        /// mouse button.
        /// </summary>
        Escape = 27,
    }

    public static class Debug
    {
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("[Warning] ", message);
        public static void LogError(object message) => Write("[Error] ", message);
        public static void LogException(Exception e) => Write("[Exception] ", e);

        static void Write(string prefix, object message) => Console.WriteLine(prefix + (message ?? "Null"));
    }
}
