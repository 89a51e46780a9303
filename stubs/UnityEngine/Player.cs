// Stand-in for the Unity player's window, mouse and keyboard: runs frames in real time and takes
// one typed command a line (click, press, release, type, key, gui, resize, wait, show, quit).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static TMP_InputField focused;

        // While a scene is built nothing wakes; EndScene loads it as Unity loads a scene.
        public static void BeginScene() => World.Reset();
        public static void EndScene() => World.Load();

        // One frame with a given delta time.
        public static void Step(float deltaTime) => World.Step(deltaTime);

        public static void Run(TextReader input)
        {
            var commands = new ConcurrentQueue<string>();
            bool ended = false;
            new Thread(() =>
            {
                for (string line; (line = input.ReadLine()) != null;)
                {
                    if (line.StartsWith("wait ")) Thread.Sleep((int)(float.Parse(line[5..], CultureInfo.InvariantCulture) * 1000));
                    else commands.Enqueue(line);
                }
                Volatile.Write(ref ended, true);
            }) { IsBackground = true }.Start();
            var clock = Stopwatch.StartNew();
            for (double last = 0; !Application.quitting;)
            {
                bool done = Volatile.Read(ref ended);
                if (commands.TryDequeue(out var command))
                {
                    if (command.Trim() == "quit") break;
                    Execute(command);
                }
                else if (done) break;
                double now = clock.Elapsed.TotalSeconds;
                // The elapsed wall time is passed in uncapped, unlike Unity, which limits
                // Time.deltaTime to Time.maximumDeltaTime.
                Step((float)(now - last));
                last = now;
                Thread.Sleep(16);
            }
        }

        public static void Execute(string command)
        {
            var words = command.Trim().Split(' ', 3);
            string rest = words.Length > 1 ? command.Trim()[(words[0].Length + 1)..] : "";
            try
            {
                switch (words[0])
                {
                    case "click": Click(Find(rest)); break;
                    case "press": Press(Find(rest)); break;
                    case "release": Release(Find(rest)); break;
                    case "type":
                        focused = Find(words[1]).GetComponent<TMP_InputField>();
                        focused.text = words.Length > 2 ? words[2] : "";
                        break;
                    case "key": Input.down.Add(Enum.Parse<KeyCode>(rest)); break;
                    case "gui": GUI.pressed = rest; break;
                    case "resize": Screen.width = int.Parse(words[1]); Screen.height = int.Parse(words[2]); break;
                    case "show": Console.Out.Write(Show()); break;
                    default: Debug.LogWarning("unknown command: " + command); break;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        // The active object whose hierarchy path ends with the given one; a trailing #N picks the N-th
        // such object in the order show lists them.
        public static GameObject Find(string path)
        {
            int mark = path.LastIndexOf('#'), n = 1;
            bool numbered = mark >= 0 && int.TryParse(path[(mark + 1)..], out n);
            string end = "/" + (numbered ? path[..mark] : path);
            return World.Objects().Where(g => g.activeInHierarchy && ("/" + PathOf(g.transform)).EndsWith(end)).Skip(numbered ? n - 1 : 0).FirstOrDefault()
                ?? throw new ArgumentException("no active object at " + path);
        }

        static string PathOf(Transform t) => t.parent is null ? t.name : PathOf(t.parent) + "/" + t.name;

        // A click is a press (enter, down) then a release (up, click, exit) on the object's components.
        public static void Click(GameObject target)
        {
            Press(target);
            Release(target);
        }

        public static void Press(GameObject target)
        {
            focused = target.GetComponent<TMP_InputField>();
            var data = new PointerEventData();
            Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
        }

        public static void Release(GameObject target)
        {
            var data = new PointerEventData();
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            Send<IPointerExitHandler>(target, h => h.OnPointerExit(data));
        }

        /// <summary>
        /// Only the target's own components get the event here, whereas Unity's event system passes
        /// a press or a click up to the nearest ancestor with a handler and sends enter and exit to
        /// the ancestors too.
        /// </summary>
        public static void Send<T>(GameObject target, Action<T> handle) => target.components.OfType<T>().ToList().ForEach(handle);

        // The screen: each active object by depth with what it shows, then the last frame's OnGUI.
        public static string Show()
        {
            var screen = new StringBuilder();
            void Dump(Transform t, int depth)
            {
                if (!t.gameObject.activeSelf) return;
                screen.Append(' ', depth * 2).Append(t.name);
                foreach (var c in t.gameObject.components) screen.Append(Describe(c));
                screen.AppendLine();
                foreach (var child in t.children.ToList()) Dump(child, depth + 1);
            }
            World.roots.ToList().ForEach(t => Dump(t, 0));
            GUI.shown.ForEach(s => screen.AppendLine("gui " + s));
            return screen.ToString();
        }

        static string Describe(Component c) => c switch
        {
            RectTransform r => (r.anchoredPosition == default ? "" : $" at ({F(r.anchoredPosition.x)},{F(r.anchoredPosition.y)})") + Position(r),
            Transform t => Position(t),
            TMP_Text t => $" \"{t.text.Replace("\n", "\\n")}\"" + Tint(t.color),
            Text t => $" \"{t.text}\"" + Tint(t.color),
            TMP_InputField f => $" [{f.text}]",
            Image i => $" sprite={i.sprite?.name ?? "none"}" + (i.sprite != null && i.sprite.rect != new Rect(0, 0, i.sprite.texture.width, i.sprite.texture.height) ? $" rect=({F(i.sprite.rect.x)},{F(i.sprite.rect.y)},{F(i.sprite.rect.width)},{F(i.sprite.rect.height)})" : "") + Tint(i.color) + (i.enabled ? "" : " disabled"),
            RawImage r => $" uv=({F(r.uvRect.x)},{F(r.uvRect.y)})",
            Slider s => $" slider={F(s.value)}",
            Selectable s => s.interactable ? " [button]" : " [button, not interactable]",
            Renderer r => $" material={r.material?.name}" + Tint(r.material?.color ?? Color.white)
                + string.Concat(r.material?.colors.Where(p => p.Key != "_Color").Select(p => $" {p.Key}={Rgba(p.Value)}") ?? []) + (r.enabled ? "" : " hidden"),
            Camera cam => $" rect=({F(cam.rect.x)},{F(cam.rect.y)},{F(cam.rect.width)},{F(cam.rect.height)})" + Tint(cam.backgroundColor),
            _ => ""
        };

        static string Position(Transform t) => t.localPosition == default ? "" : $" pos=({F(t.localPosition.x)},{F(t.localPosition.y)},{F(t.localPosition.z)})";
        static string Tint(Color c) => c == Color.white ? "" : " color=" + Rgba(c);
        static string Rgba(Color c) => $"({F(c.r)},{F(c.g)},{F(c.b)},{F(c.a)})";
        static string F(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
