using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// The start: runs the app as on its headset (Application.platform is Android), loads
    /// LoadingScene, steps frames of 1/60 s and reads commands from standard input or a file:
    ///   click PATH     pointer enter, down, up, click and exit on the object at that path
    ///   back           the headset's Back button (pressed and released)
    ///   wait SECONDS   let the app run
    ///   show           what the screen shows
    ///   quit
    /// </summary>
    public static class Program
    {
        private const float Frame = 1f / 60f;

        public static int Main(string[] args)
        {
            TextReader input = Console.In;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--device") SetDevice(args[++i]);
                else input = new StreamReader(args[i]);
            }
            Start();
            Wait(0.1f);
            string line;
            while (!Application.quitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try
                {
                    if (!Run(line.Trim(), Console.Out)) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// A setting of the device stand-in, given as Class.Member=value, e.g.
        /// MediaController.FreeBytes=0 (a full storage) or MediaController.SetupMode=2.
        /// </summary>
        public static void SetDevice(string setting)
        {
            var (name, value) = (setting.Substring(0, setting.IndexOf('=')), setting.Substring(setting.IndexOf('=') + 1));
            var type = typeof(com.quavilor.vrgallery.mediaprovider.MediaController).Assembly.GetTypes()
                .First(t => t.Name == name.Substring(0, name.LastIndexOf('.')));
            var field = type.GetField(name.Substring(name.LastIndexOf('.') + 1));
            field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }

        /// <summary>Loads the app as Unity does at launch: the first scene of the build.</summary>
        public static void Start()
        {
            Application.platform = RuntimePlatform.Android;
            OVRInput.SetActiveController(OVRInput.Controller.RTrackedRemote);
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
        }

        static Program()
        {
            // The headset's quit confirmation: the person at the host has confirmed.
            OVRManager.PlatformUIConfirmQuitRequested += Application.Quit;
            var logged = new System.Collections.Generic.HashSet<string>();
            var sink = Debug.Sink;
            Debug.Sink = (type, message) =>
            {
                if (type == LogType.Log || logged.Add(message)) sink(type, message);
            };
            Scenes.Register();
        }

        /// <summary>Ends the run: every object of the scenes is destroyed.</summary>
        public static void Stop()
        {
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Object.DestroyImmediate(root.gameObject);
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds && !Application.quitRequested; t += Frame) Step();
        }

        public static void Step()
        {
            OVRInput.NextFrame();
            EngineLoop.Step(Frame);
        }

        /// <summary>Runs one command; false for quit.</summary>
        public static bool Run(string line, TextWriter output)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    Click(Find(argument));
                    Wait(0.5f);
                    break;
                case "back":
                    OVRInput.SetButton(OVRInput.Button.Back, true);
                    Wait(0.1f);
                    OVRInput.SetButton(OVRInput.Button.Back, false);
                    Wait(1f);
                    break;
                case "wait":
                    Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    output.Write(Show());
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("! unknown command: " + parts[0]);
                    break;
            }
            return true;
        }

        /// <summary>An active object by its path of names from a root, e.g. HomeController/HomeView/Tabs/Pictures.</summary>
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == names[0]))
            {
                var found = names.Length == 1 ? root : root.Find(string.Join("/", names.Skip(1)));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            throw new ArgumentException("nothing active at " + path);
        }

        public static void Click(GameObject target)
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            Step();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            Step();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerExitHandler);
        }

        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>The state, then every visible object that shows something: texts, images, buttons, sliders.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            var controller = Object.FindObjectOfType<GalleryStateController>();
            sb.AppendLine("state: " + (controller != null && controller.CurrentState != null ? controller.CurrentState.name : "(loading)"));
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, 1f, sb);
            return sb.ToString();
        }

        private static void Show(Transform t, float alpha, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var group = t.GetComponent<CanvasGroup>();
            if (group != null) alpha = group.ignoreParentGroups ? group.alpha : alpha * group.alpha;
            if (alpha <= 0f) return;
            var shown = new StringBuilder();
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) shown.Append(" \"" + text.text.Replace("\n", " / ") + "\"");
            var raw = t.GetComponent<RawImage>();
            if (raw != null && raw.enabled && raw.texture != null) shown.Append(" [image " + raw.texture.width + "x" + raw.texture.height + "]");
            var slider = t.GetComponent<Slider>();
            if (slider != null) shown.Append(" [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) shown.Append(toggle.isOn ? " [on]" : " [off]");
            if (t.GetComponent<IPointerClickHandler>() != null || t.GetComponent<IPointerDownHandler>() != null)
            {
                var selectable = t.GetComponent<CustomSelectable>();
                shown.Append(selectable != null && !selectable.interactable ? " (button, disabled)" : " (button)");
            }
            if (shown.Length > 0) sb.AppendLine(PathOf(t) + shown);
            for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), alpha, sb);
        }
    }
}
