// Stand-in for the Unity engine: objects, components, transforms and the static services the
// game's scripts call. Written from those calls; the frame loop is in World.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override string ToString() => name;

        public static void Destroy(Object o) => World.Destroy(o);
        public static GameObject Instantiate(GameObject original, Transform parent = null) => World.Clone(original, parent);
        public static T[] FindObjectsOfType<T>() => World.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        public GameObject gameObject => this;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            World.roots.Add(transform);
            foreach (var type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) World.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) World.Activate(this, value);
        }

        public void SendMessage(string method, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToList()) World.Call(c, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;
        // Objects are not nested in space here: the world position is the local one.
        public Vector3 position { get => localPosition; set => localPosition = value; }
        public int childCount => children.Count;
        internal List<Transform> siblings => parent?.children ?? World.roots;

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => siblings.IndexOf(this);
        public void SetAsLastSibling() { var list = siblings; list.Remove(this); list.Add(this); }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// The angles are added to the stored Euler angles, while Unity composes rotations in local
        /// space, so the results match only when all turns are about one axis.
        /// </summary>
        public void Rotate(Vector3 euler) => localRotation = Quaternion.Euler(localRotation.eulerAngles.x + euler.x, localRotation.eulerAngles.y + euler.y, localRotation.eulerAngles.z + euler.z);

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
            return t;
        }

        /// <summary>
        /// worldPositionStays is ignored and the local values are kept as they are; when it is
        /// true, Unity instead adjusts them so that the world position, rotation and scale stay
        /// unchanged.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            siblings.Remove(this);
            parent = newParent;
            siblings.Add(this);
            if (was != gameObject.activeInHierarchy) World.Activate(gameObject, !was);
        }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }
        public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, offsetMin, offsetMax;

        /// <summary>
        /// Anchors and pivot are left untouched and the pivot is taken as centred, whereas Unity
        /// also moves both anchors to the given edge and offsets by the actual pivot.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            float centre = inset + size / 2;
            if (edge == Edge.Left || edge == Edge.Right) { sizeDelta.x = size; anchoredPosition.x = edge == Edge.Left ? centre : -centre; }
            else { sizeDelta.y = size; anchoredPosition.y = edge == Edge.Bottom ? centre : -centre; }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public static class Application
    {
        internal static bool quitting;
        public static void Quit() => quitting = true;
        // No browser here: the address is logged.
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum KeyCode { None, Return, KeypadEnter }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public record struct Vector4(float x, float y, float z, float w)
    {
        public static implicit operator Color(Vector4 v) => new(v.x, v.y, v.z, v.w);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color black => new(0, 0, 0, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public record struct Rect(float x, float y, float width, float height);

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new() { eulerAngles = new(Wrap(x), Wrap(y), Wrap(z)) };
        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Round(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }
}
