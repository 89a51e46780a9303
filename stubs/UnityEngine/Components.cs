// Stand-in for Unity's built-in components, its UI, events and TextMeshPro: the state the game's
// scripts set and read, pointer clicks on buttons, animator bools and GUI drawing recorded for
// the player's screen dump.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        Material own;
        // Reading material gives this renderer its own copy of the shared one, as in Unity.
        public Material material { get => own ??= sharedMaterial == null ? null : new Material(sharedMaterial); set => own = value; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Play does nothing in this stub; Unity plays the source's clip.
        /// </summary>
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public Rect rect = new(0, 0, 1, 1);
        public float aspect => Screen.width * rect.width / (Screen.height * rect.height);
        /// <summary>
        /// This returns the first Camera on an active object, ignoring tag and enabled, whereas
        /// Unity returns the first enabled Camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        readonly List<(string property, float delay, string message, object value)> events = new();
        readonly List<(float at, string message, object value)> due = new();

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
                foreach (var e in events.Where(e => e.property == name)) due.Add((Time.time + e.delay, e.message, e.value));
            bools[name] = value;
        }

        // Stands in for an animation clip's event: when the bool turns true, the message is sent
        // to this object after the delay.
        public void AddEvent(string property, float delay, string message, object value = null) => events.Add((property, delay, message, value));

        void Update()
        {
            foreach (var e in due.Where(e => Time.time >= e.at).ToList())
            {
                due.Remove(e);
                SendMessage(e.message, e.value);
            }
        }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) => fontSize = other.fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new();
    }

    // What OnGUI draws is recorded for the screen dump; a button pressed by the player returns true once.
    public static class GUI
    {
        internal static List<string> drawn = new(), shown = new();
        internal static string pressed;
        public static GUISkin skin { get; } = new();

        public static void Label(Rect position, string text, GUIStyle style = null) => drawn.Add("label: " + text);

        public static bool Button(Rect position, string text)
        {
            drawn.Add("button: " + text);
            if (text != pressed) return false;
            pressed = null;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class RawImage : Graphic
    {
        public Rect uvRect = new(0, 0, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [NonSerialized] public UnityEvent onClick = new();
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// value is a plain field: nothing clamps it to a range or raises onValueChanged, both of
        /// which Unity's Slider does when value is set.
        /// </summary>
        public float value;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
        public bool isFocused => UnityEngine.Player.focused == this;
    }
}
