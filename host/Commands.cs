using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>The host's commands: time, touches, keys, presses, sliders and the screen.</summary>
    public static class Commands
    {
        static readonly Vector2 Centre = new Vector2(Screen.width / 2f, Screen.height / 2f);

        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Engine.HasQuit && (line = input.ReadLine()) != null)
                output.Write(Execute(line));
        }

        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "": return "";
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
                case "tap": Tap(); return "";
                case "swipe": Swipe(arg); return "";
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), arg)); return "";
                case "click": Click(arg); return "";
                case "set":
                    int space = arg.LastIndexOf(' ');
                    return Set(arg.Substring(0, space), float.Parse(arg.Substring(space + 1), CultureInfo.InvariantCulture));
                case "show": return Show();
                default: return "unknown command: " + words[0] + "\n";
            }
        }

        static void Frame()
        {
            if (!Engine.HasQuit) Engine.Frame();
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Engine.FrameTime);
            for (int i = 0; i < frames && !Engine.HasQuit; i++) Engine.Frame();
        }

        public static void Tap()
        {
            Input.SetTouch(TouchPhase.Began, Centre);
            Input.SetMouse(true, true, Centre);
            Frame();
        }

        public static void Swipe(string direction)
        {
            Vector2 delta;
            switch (direction)
            {
                case "left": delta = new Vector2(-300, 30); break;
                case "right": delta = new Vector2(300, -30); break;
                case "up": delta = new Vector2(30, 300); break;
                case "down": delta = new Vector2(-30, -300); break;
                default: throw new ArgumentException("swipe left|right|up|down");
            }
            Input.SetTouch(TouchPhase.Began, Centre);
            Frame();
            Input.SetTouch(TouchPhase.Ended, Centre + delta);
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.PressKey(key);
            Frame();
        }

        /// <summary>Presses the active, shown Button or Toggle named name, else the GUI button of that label.</summary>
        public static void Click(string name)
        {
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled && !Hidden(b));
            Toggle toggle = Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == name && t.enabled && !Hidden(t));
            if (button != null) { if (button.interactable) button.onClick.Invoke(); }
            else if (toggle != null) { if (toggle.interactable) toggle.isOn = true; }
            else GUI.Click(name);
            Frame();
        }

        public static string Set(string name, float value)
        {
            Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == name);
            if (slider == null) return "no active slider " + name + "\n";
            slider.value = value;
            return "";
        }

        /// <summary>Whether an Animator holds c's panel hidden, as the scripts hide theirs: a hide state, or a show flag not set.</summary>
        static bool Hidden(Component c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Animator a = t.GetComponent<Animator>();
                if (a != null && a != c && (a.state == "hide" || a.state == "Hide" || a.Parameters.Any(p => p.Key == "show") && !a.GetBool("show"))) return true;
            }
            return false;
        }

        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Behaviour c in Object.FindObjectsOfType<Behaviour>())
            {
                if (!c.enabled || Hidden(c)) continue;
                if (c is Text text) sb.AppendLine("Text " + c.name + ": " + text.text.Replace("\n", " "));
                else if (c is Button button) sb.AppendLine("Button " + c.name + (button.interactable ? "" : " (can't be pressed)"));
                else if (c is Toggle toggle) sb.AppendLine("Toggle " + c.name + ": " + (toggle.isOn ? "on" : "off"));
                else if (c is Slider slider) sb.AppendLine("Slider " + c.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Image image && c.GetComponent<Selectable>() == null)
                    sb.AppendLine("Image " + c.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + ", alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Animator animator)
                {
                    string flags = string.Join(" ", animator.Parameters.Where(p => p.Value is bool b && b).Select(p => p.Key));
                    sb.AppendLine("Animator " + c.name + ": " + animator.state + (flags.Length > 0 ? " [" + flags + "]" : ""));
                }
            }
            return sb.ToString();
        }
    }
}
