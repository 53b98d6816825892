// Stand-in for the Unity engine's player loop, which the host (the example or a test) drives.
// It is not the engine: one Frame() wakes and starts new scripts, advances scaled time, runs
// FixedUpdate, sends OnTriggerEnter2D for circles that begin to overlap, runs Update, then due
// Invoke calls, due destroys and a requested scene load. Messages are found by name, as the
// engine does, and a script's exception is logged without stopping the frame. Scenes have no
// files: the host's layOut builds the named scene in code.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Builds the named scene; set by the host.
        public static System.Action<string> layOut;

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static string sceneToLoad;
        private static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(GameObject target, float at)> destroys = new List<(GameObject, float)>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// FixedUpdate runs here once per frame, and only while scaled time advances, whereas Unity
        /// runs it zero or more times per frame on a fixed time step.
        /// </summary>
        public static void Frame(float seconds = 0.02f)
        {
            foreach (GameObject g in live.ToArray()) Awake(g);
            foreach (GameObject g in live.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && !b.started && b.awoken && b.enabled && g.activeInHierarchy && !g.destroyed)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }

            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            if (Time.deltaTime > 0f)
            {
                Send("FixedUpdate");
                Triggers();
            }
            Send("Update");

            foreach (var call in invokes.ToArray())
                if (call.at <= Time.time)
                {
                    invokes.Remove(call);
                    if (call.target != null) Call(call.target, call.method);
                }
            foreach (var due in destroys.ToArray())
                if (due.at <= Time.time)
                {
                    destroys.Remove(due);
                    DestroyNow(due.target);
                }
            Input.touches.Clear();

            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject g in live.ToArray())
                    if (g.transform.parent == null && !g.kept) DestroyNow(g);
                invokes.RemoveAll(call => call.target == null);
                destroys.RemoveAll(due => due.target == null);
                touching.Clear();
                layOut(scene);
            }
        }

        // Runs frames for the given seconds of unscaled time.
        public static void Run(float seconds, float step = 0.02f)
        {
            for (float t = 0f; t < seconds; t += step) Frame(step);
        }

        // Turns a built object into an asset: not live, not found by tag, sent no messages.
        public static GameObject Prefab(GameObject asset)
        {
            asset.live = false;
            live.Remove(asset);
            foreach (Transform child in asset.transform.children) Prefab(child.gameObject);
            return asset;
        }

        // Removes every object, kept ones included, and restarts time.
        public static void Reset()
        {
            foreach (GameObject g in live.ToArray()) DestroyNow(g);
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            Input.touches.Clear();
            sceneToLoad = null;
            Time.time = 0f;
            Time.timeScale = 1f;
        }

        internal static void Awake(GameObject g)
        {
            if (!g.live || g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (!c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
            foreach (Transform child in g.transform.children.ToArray()) Awake(child.gameObject);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, Time.time + delay));

        internal static void Destroy(GameObject target, float delay) => destroys.Add((target, Time.time + delay));

        private static void DestroyNow(GameObject g)
        {
            if ((object)g == null || g.destroyed) return;
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            live.Remove(g);
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            g.transform.SetParent(null);
        }

        private static void Send(string message)
        {
            foreach (GameObject g in live.ToArray())
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour b && b.started && b.enabled && g.activeInHierarchy && !g.destroyed) Call(b, message);
        }

        private static void Triggers()
        {
            // Any two enabled Collider2D circles on active objects that begin to overlap get
            // OnTriggerEnter2D, and only the first Collider2D on each object is checked. Unity
            // also needs a Rigidbody2D on one of the two and a collider marked as a trigger.
            var colliders = new List<Collider2D>();
            foreach (GameObject g in live)
                if (g.activeInHierarchy && g.GetComponent<Collider2D>() is Collider2D c && c.enabled) colliders.Add(c);
            touching.RemoveWhere(pair => pair.Item1 == null || pair.Item2 == null);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
                    if (dx * dx + dy * dy > (a.radius + b.radius) * (a.radius + b.radius)) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        foreach (Component s in a.gameObject.components.ToArray()) Call(s, "OnTriggerEnter2D", b);
                        foreach (Component s in b.gameObject.components.ToArray()) Call(s, "OnTriggerEnter2D", a);
                    }
                }
        }

        private static void Call(Component target, string method, Collider2D other = null)
        {
            System.Type[] parameters = other == null ? System.Type.EmptyTypes : new[] { typeof(Collider2D) };
            MethodInfo m = target.GetType().GetMethod(method, AnyInstance, null, parameters, null);
            // As in the engine, a script's exception is logged and the frame goes on.
            try
            {
                m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, other == null ? null : new object[] { other }, null);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.Message);
            }
        }

        // Copies an object with its children and components; references inside the copied
        // hierarchy point at the copy, arrays are copied, and the rest is shared.
        internal static GameObject Copy(GameObject original, bool awake = true)
        {
            // All instance fields are copied, private and non-serialized ones included, and lists
            // and plain objects are shared. Unity's Instantiate copies only serialized fields, and
            // gives the copy its own serialized lists and classes.
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyHierarchy(original, null, map, pairs);
            foreach (var (from, to) in pairs)
                for (System.Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            if (awake) Awake(copy);
            return copy;
        }

        private static GameObject CopyHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.SetParent(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var clone = (Component)System.Activator.CreateInstance(c.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
                pairs.Add((c, clone));
            }
            foreach (Transform child in original.transform.children) CopyHierarchy(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (!(value is System.Array array)) return value;
            var copy = (System.Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }
}
