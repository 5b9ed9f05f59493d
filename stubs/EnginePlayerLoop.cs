// Stand-in for Unity's player loop, with Time, Input, KeyCode, WaitForSeconds and Coroutine.
// The host drives it:
//   PlayerLoop.RegisterScene(name, build)  build makes the scene's objects; they wake after it returns
//                                          (fields can be set first, as a scene file would)
//   PlayerLoop.LoadScene(name)             loads a scene now (the first scene): destroys the old scene's
//                                          roots but the DontDestroyOnLoad ones, builds, wakes
//   PlayerLoop.BuildingPrefabs             while true, new objects are prefabs: assets that never wake,
//                                          start or update; only their clones do
//   PlayerLoop.RunFrame(deltaTime)         one frame: Time.deltaTime set, Start of the new behaviours,
//                                          Update, coroutines; at its end the Destroy calls and a
//                                          pending SceneManager.LoadScene take effect
//   PlayerLoop.ReleaseKey(key)             Input.GetKeyUp(key) is true during the next frame
//   SceneManager.GetActiveScene()          name, GetRootGameObjects()
//   PlayerLoop.Errors                      exceptions thrown by Awake/Start/Update/OnDestroy and coroutines
//                                          (logged to standard error and skipped, as Unity does)
//   PlayerLoop.Reset()                     forgets every object (all read as destroyed) and all engine state
// Life cycle for every MonoBehaviour (the game's and the engine's own). Start and Update run in hierarchy
// order: roots in order, each object's components, then its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)PlayerLoop.time;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => PlayerLoop.keysUp.Contains(key);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double resumeAt;
        internal bool stopped;
    }

    public static class PlayerLoop
    {
        public static bool BuildingPrefabs;
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static int generation, frame;
        internal static double time;
        internal static string activeScene = "";
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static bool building;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        public static void Reset()
        {
            generation++;
            frame = 0;
            time = 0;
            Time.deltaTime = 0;
            activeScene = "";
            pendingScene = null;
            BuildingPrefabs = building = false;
            roots.Clear();
            pendingDestroys.Clear();
            keysUp.Clear();
            coroutines.Clear();
            scenes.Clear();
            Errors.Clear();
        }

        public static void LoadScene(string name)
        {
            var build = Builder(name);
            foreach (var root in roots.ToArray())
                if (!root.gameObject.keep) DestroyNow(root.gameObject);
            activeScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var root in roots.ToArray()) Wake(root.gameObject);
            DestroyPending();
        }

        public static void RunFrame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in Behaviours())
                    if (b.awoke && !b.started && Live(b))
                    {
                        b.started = again = true;
                        Call(b, "Start");
                    }
            }
            foreach (var b in Behaviours())
                if (b.started && Live(b)) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.stopped && c.frame < frame && time + 1e-5 >= c.resumeAt && !Step(c)) c.stopped = true;
            coroutines.RemoveAll(c => c.stopped);
            keysUp.Clear();
            DestroyPending();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static void RequestScene(string name)
        {
            Builder(name);
            pendingScene = name;
        }

        private static Action Builder(string name) =>
            scenes.TryGetValue(name, out var build) ? build : throw new ArgumentException("Scene '" + name + "' is not registered");

        internal static GameObject[] SceneRoots() => roots.Select(r => r.gameObject).Where(g => !g.keep).ToArray();

        private static bool Live(MonoBehaviour b) => b.Alive && b.gameObject.activeInHierarchy;

        private static List<MonoBehaviour> Behaviours() => roots.SelectMany(r => r.gameObject.GetComponentsInChildren<MonoBehaviour>()).ToList();

        private static void Call(MonoBehaviour b, string name)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        private static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoke || building || b.gameObject.prefab) return;
            b.awoke = true;
            Call(b, "Awake");
        }

        // Awake for what is active in the hierarchy and has not woken yet.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b && b.Alive && g.activeInHierarchy) Awake(b);
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void ActivityChanged(GameObject g, bool wasActive)
        {
            if (!wasActive) Wake(g);
            else if (!g.activeInHierarchy) coroutines.ForEach(c => c.stopped |= !c.owner.gameObject.activeInHierarchy);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        private static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Report(e);
                return false;
            }
            c.frame = frame;
            c.resumeAt = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        private static void DestroyPending()
        {
            while (pendingDestroys.Count > 0)
            {
                var list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        // OnDestroy for what had woken, then the objects are gone (equal to null).
        private static void DestroyNow(Object o)
        {
            if (!o.Alive) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Subtree(g, all);
                foreach (var x in all)
                    foreach (var c in x.components.ToArray())
                        if (c is MonoBehaviour b && b.awoke) Call(b, "OnDestroy");
                g.transform.Siblings?.Remove(g.transform);
                foreach (var x in all)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
            }
            else o.destroyed = true;
            coroutines.ForEach(c => c.stopped |= !c.owner.Alive);
        }

        private static void Subtree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var child in g.transform.children) Subtree(child.gameObject, all);
        }
    }
}
