// Stand-in for the Unity player's loop, with the small API that the host needs and Unity does not have: run a
// frame, register a scene's builder, set the next frame's input, keep a prefab out of the loop, clear all
// (PlayerPrefs aside, which outlive the app as on a device).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Every frame is a fixed 1/60 s, whereas Unity's Time.deltaTime measures each real frame.
        /// </summary>
        public const float deltaTime = 1f / 60;
        public static double time { get; private set; }
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Sounds = new List<string>();
        public static bool Quit { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string nextLevel;
        internal static bool touch;
        internal static Vector3 touchAt;
        internal static KeyCode key;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<string[]> messages = new List<string[]>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;

        class Routine { public MonoBehaviour owner; public IEnumerator it; public double due; public int frame; }

        /// <summary>The objects in the scene and kept across loads, prefabs left out.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.prefab && !g.destroyed).ToList();

        public static void Scene(string name, Action build) => scenes[name] = build;
        public static void Touch(Vector3 screenPoint) { touch = true; touchAt = screenPoint; }
        public static void Key(KeyCode code) => key = code;

        public static void Prefab(GameObject root)
        {
            foreach (var g in Tree(root)) g.prefab = true;
        }

        public static void Clear()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            objects.Clear(); behaviours.Clear(); doomed.Clear(); routines.Clear(); messages.Clear(); scenes.Clear();
            GameCenterManager.Best.Clear(); Log.Clear(); Sounds.Clear();
            time = 0; frame = 0; nextLevel = null; Quit = false; touch = false; key = KeyCode.None;
            Application.loadedLevelName = null;
        }

        public static void Frame()
        {
            frame++;
            time += deltaTime;
            var answers = messages.ToList();
            messages.Clear();
            foreach (var m in answers) Objects.FirstOrDefault(g => g.name == m[0] && g.activeInHierarchy)?.SendMessage(m[1], m[2]);
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            }
            foreach (var name in new[] { "Update", "OnGUI" })
                foreach (var b in behaviours.ToList()) if (b.started && Live(b)) Call(b, name);
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && r.due <= time + 1e-6) Step(r);
            while (doomed.Count > 0)
            {
                var dead = doomed.ToList();
                doomed.Clear();
                dead.ForEach(Kill);
            }
            if (nextLevel != null) Load();
            touch = false;
            key = KeyCode.None;
        }

        // What the ad SDK's UnitySendMessage hands to a GameObject, delivered at the next frame.
        internal static void UnitySendMessage(string gameObject, string method, string message) =>
            messages.Add(new[] { gameObject, method, message });

        static void Load()
        {
            string name = nextLevel;
            nextLevel = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
            Application.loadedLevelName = name;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var g in Objects.Where(g => g.transform.parent == null)) Wake(g);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && !b.gameObject.prefab && b.gameObject.activeInHierarchy;

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        // The object itself and those below it that are active in their own right.
        static IEnumerable<GameObject> ActiveTree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.Where(t => t.gameObject.activeSelf).ToList().SelectMany(t => ActiveTree(t.gameObject)));

        internal static void Wake(GameObject g)
        {
            if (building || g.prefab || !g.activeInHierarchy) return;
            foreach (var b in ActiveTree(g).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.on && !b.destroyed) { b.on = true; Call(b, "OnEnable"); }
            }
        }

        internal static void Sleep(GameObject g)
        {
            foreach (var b in ActiveTree(g).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                routines.RemoveAll(r => r.owner == (object)b);
                if (b.on) { b.on = false; Call(b, "OnDisable"); }
            }
        }

        /// <summary>
        /// Destroying calls OnDisable but never OnDestroy, which Unity sends to each destroyed
        /// script that had woken.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Sleep(g);
                foreach (var t in Tree(g).ToList())
                {
                    t.destroyed = true;
                    objects.Remove(t);
                    foreach (var c in t.components) Drop(c);
                }
                g.transform.parent = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.on) { b.on = false; Call(b, "OnDisable"); }
                Drop(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void Drop(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b) { behaviours.Remove(b); routines.RemoveAll(r => r.owner == (object)b); }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator it)
        {
            if (it != null) Step(new Routine { owner = owner, it = it });
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            routines.Remove(r);
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e) { Report(e); return; }
            if (!more || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) return;
            r.frame = frame;
            // Only WaitForSeconds delays a routine; any other yielded value, a Coroutine included,
            // resumes it on the next frame. Unity instead waits for a yielded coroutine to finish.
            r.due = time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        /// <summary>Calls a method by name, private ones too, as Unity's messages do; an exception is logged.</summary>
        internal static object Call(MonoBehaviour target, string name, object value = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                methods[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e) =>
            Log.Add("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());

        /// <summary>
        /// Every instance field not marked NonSerialized is copied, private ones too, whereas
        /// Unity's Instantiate copies only serialized fields, that is public or SerializeField
        /// ones.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component))
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { activeSelf = g.activeSelf };
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (var c in g.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in g.transform.children)
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        // References into the original's hierarchy point at the clone's own objects; lists get their own copy.
        static object Map(object value, Dictionary<Object, Object> map)
        {
            // Arrays and other objects that are not generic lists are shared with the original,
            // whereas Unity's Instantiate copies serialized arrays.
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (!(value is IList list) || !value.GetType().IsGenericType) return value;
            var copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (var item in list) copy.Add(Map(item, map));
            return copy;
        }
    }
}
