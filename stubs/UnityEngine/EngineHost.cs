// Stand-in for the Unity engine: the frame loop, lifecycle messages, coroutines, time and input.
// EngineHost is not Unity API: it is for whoever plays the engine (the start program, the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static int building;
        internal static int frame;
        internal static HashSet<object> pressed = new HashSet<object>(), nextPressed = new HashSet<object>();
        internal static Vector3 mousePosition;
        public static bool quitRequested;
        public static string openedURL;

        public static void Frame(float deltaTime = 1 / 30f)
        {
            frame++;
            pressed = nextPressed;
            nextPressed = new HashSet<object>();
            Time.unscaledDeltaTime = deltaTime;
            // Each frame lasts a fixed deltaTime, 1/30 s unless the caller passes another.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            List<MonoBehaviour> behaviours = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            // Only Start, Update and OnGUI are sent each frame; LateUpdate and FixedUpdate never
            // are, unlike Unity.
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Call(b, "Update");
            Resume(false);
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Call(b, "OnGUI");
            Resume(true);
            foreach (KeyValuePair<Object, float> due in toDestroy.Where(d => d.Value <= Time.time).ToList())
            {
                toDestroy.Remove(due);
                DestroyNow(due.Key);
            }
        }

        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds - 0.0001f;
            while (Time.realtimeSinceStartup < end) Frame();
        }

        public static void PressKey(KeyCode key) { nextPressed.Add(key); }
        public static void MouseDown(int button, Vector3 position) { nextPressed.Add(button); mousePosition = position; }
        public static void ClickGUI(string label) { nextPressed.Add(label); }

        public static void Reset()
        {
            foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(root);
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Resources.prefabs.Clear();
            pressed.Clear();
            nextPressed.Clear();
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.timeScale = 1;
            quitRequested = false;
            openedURL = null;
            Application.platform = RuntimePlatform.IPhonePlayer;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Social.Reset();
        }

        internal static T Blank<T>(string name) where T : Object
        {
            T asset = typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object) ? (T)(Object)new GameObject(name, (Func<GameObject>)null) : (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        internal static GameObject Build(Func<GameObject> build)
        {
            building++;
            try { return build(); }
            finally
            {
                if (--building == 0)
                {
                    List<MonoBehaviour> waiting = pendingWake.ToList();
                    pendingWake.Clear();
                    waiting.ForEach(Wake);
                }
            }
        }

        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Wake(b);
            foreach (Transform child in go.transform) Wake(child.gameObject);
        }

        internal static void Wake(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b == null || b.awoken || !b.gameObject.activeInHierarchy || !objects.Contains(b.gameObject)) return;
            if (building > 0) { pendingWake.Add(b); return; }
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static object Call(object target, string method, object arg = null)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == method).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m == null) continue;
                try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            }
            return null;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                MonoBehaviour behaviour = obj as MonoBehaviour;
                if (behaviour != null && behaviour.awoken) Call(behaviour, "OnDestroy");
                obj.destroyed = true;
                return;
            }
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDestroy");
            go.components.ForEach(c => c.destroyed = true);
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.name == name).ToList()) End(co);
        }

        static void End(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { End(co); return; }
            object wait = co.routine.Current;
            if (wait is IEnumerator) wait = StartCoroutine(co.owner, (IEnumerator)wait, null);
            co.wait = wait;
            co.frame = frame;
            if (wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)wait).seconds;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.wait;
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= co.until;
            if (wait is Coroutine) return ((Coroutine)wait).done;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return co.frame < frame;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                // Only a destroyed owner ends a coroutine here; Unity also stops the coroutines of
                // a MonoBehaviour whose object is deactivated.
                if (co.owner.destroyed) End(co);
                else if (Ready(co, endOfFrame)) Step(co);
            }
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal bool done;
        internal int frame;
        internal float until;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.pressed.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return EngineHost.pressed.Contains(button); }
        /// <summary>
        /// Stays at the last EngineHost.MouseDown position; the pointer never moves otherwise.
        /// </summary>
        public static Vector3 mousePosition { get { return EngineHost.mousePosition; } }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Draws nothing and returns true during the frame after EngineHost.ClickGUI with the same
        /// text, for every button with that text; Unity returns true only for the button actually
        /// clicked.
        /// </summary>
        public static bool Button(string text) { return EngineHost.pressed.Contains(text); }
    }
}
