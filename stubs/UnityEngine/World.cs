// Stand-in for the Unity engine's player loop: the one global scene, the scripts' life cycle
// (Awake, OnEnable, Start, Update, OnGUI, OnDisable), coroutines, end-of-frame Destroy,
// Instantiate, messages, and the SynchronizationContext that runs await continuations each frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    internal static class World
    {
        internal static readonly List<Transform> roots = new();
        internal static bool loading;
        internal static int frame;
        internal static MainThreadContext context = new();
        static readonly List<Object> doomed = new();
        static readonly List<Routine> routines = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
        }

        internal static List<GameObject> Objects()
        {
            var all = new List<GameObject>();
            void Walk(Transform t) { all.Add(t.gameObject); t.children.ForEach(Walk); }
            roots.ToList().ForEach(Walk);
            return all;
        }

        // Starts a new scene: nothing wakes until Load.
        internal static void Reset()
        {
            foreach (var g in Objects()) g.destroyed = true;
            roots.Clear();
            doomed.Clear();
            routines.Clear();
            Input.down.Clear();
            GUI.pressed = null;
            Application.quitting = false;
            Time.time = frame = 0;
            Screen.width = 1920;
            Screen.height = 1080;
            context = new MainThreadContext();
            SynchronizationContext.SetSynchronizationContext(context);
            loading = true;
        }

        // As when Unity loads a scene: every active object's components get Awake and OnEnable.
        internal static void Load()
        {
            loading = false;
            foreach (var t in roots.ToList()) if (t.gameObject.activeSelf) Activate(t.gameObject, true);
        }

        internal static void Activate(GameObject go, bool on)
        {
            if (loading) return;
            foreach (var c in go.components.ToList())
            {
                if (c is not Behaviour b) continue;
                if (on) Wake(b);
                else
                {
                    if (b.awoken && b.enabled) Call(b, "OnDisable");
                    routines.RemoveAll(r => r.owner == b);
                }
            }
            foreach (var t in go.transform.children.ToList()) if (t.gameObject.activeSelf) Activate(t.gameObject, on);
        }

        internal static void Wake(Component c)
        {
            if (loading || c is not Behaviour b) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.isActiveAndEnabled) Call(b, "OnEnable");
        }

        internal static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            context.Run();
            var live = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var b in live)
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Only Start, Update and OnGUI are called, and OnGUI only once a frame, whereas Unity
            // also calls FixedUpdate and LateUpdate and calls OnGUI once for each GUI event.
            foreach (var b in live) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var r in routines.ToList()) if (r.frame < frame && routines.Contains(r) && Ready(r.wait)) Advance(r);
            GUI.drawn.Clear();
            foreach (var b in live) if (b.started && b.isActiveAndEnabled) Call(b, "OnGUI");
            GUI.shown = GUI.drawn.ToList();
            Flush();
            Input.down.Clear();
        }

        static bool Ready(object wait) => wait switch
        {
            float until => Time.time >= until,
            AsyncOperation op => op.isDone,
            _ => true
        };

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            r.frame = frame;
            try
            {
                if (r.body.MoveNext())
                {
                    // Any other yielded value, a nested coroutine included, resumes on the next
                    // frame here, whereas Unity waits for a yielded coroutine to finish.
                    r.wait = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : r.body.Current as AsyncOperation;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            routines.Remove(r);
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        static void Flush()
        {
            for (int i = 0; i < doomed.Count; i++)
            {
                // A destroyed component that is not a GameObject is skipped and OnDestroy is never
                // called, unlike Unity, which removes the component and calls OnDestroy on
                // destroyed scripts that had awoken.
                if (doomed[i] is not GameObject g || g.destroyed) continue;
                if (g.activeInHierarchy) Activate(g, false);
                g.transform.siblings.Remove(g.transform);
                foreach (var part in Descendants(g)) foreach (var c in part.components.Prepend<Object>(part)) c.destroyed = true;
            }
            doomed.Clear();
        }

        static IEnumerable<GameObject> Descendants(GameObject g) => g.transform.children.SelectMany(t => Descendants(t.gameObject)).Prepend(g);

        // Deep copy: components get the original's serialized fields (public or [SerializeField]),
        // with references into the original pointed at the matching part of the copy.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            bool wasLoading = loading;
            loading = true;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            foreach (var (from, to) in map)
                if (from is Component c)
                    for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (var f in t.GetFields(Members))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                            {
                                var value = f.GetValue(c);
                                // Values that are not Objects, lists and arrays among them, stay
                                // shared with the original here, whereas Unity's Instantiate gives
                                // the copy its own.
                                f.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                            }
            copy.transform.SetParent(parent);
            loading = wasLoading;
            if (copy.activeInHierarchy) Activate(copy, true);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                layer = original.layer,
                activeSelf = original.activeSelf
            };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (var t in original.transform.children) CopyTree(t.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // Calls a script's method by name, private ones too; an exception is logged and the loop goes on.
        internal static void Call(object target, string name, object arg = null)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != null; t = t.BaseType) m = t.GetMethod(name, Members);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    // Runs posted continuations on the main loop, once a frame, as Unity does.
    internal sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new();
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        /// <summary>
        /// Send runs the callback at once on the calling thread, unlike Unity's context, which,
        /// when called from another thread, queues the callback for the main thread and waits for
        /// it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;

        internal void Run()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var work); n--)
            {
                try { work.Item1(work.Item2); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
