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
    /// LoadingScene (or, with --scene UITweaks, the developers' pointer-tweak scene), steps frames of
    /// 1/60 s and reads commands from standard input or a file:
    ///   click PATH     pointer enter, down, up, click and exit on the object at that path
    ///   back           the headset's Back button (pressed and released)
    ///   wait SECONDS   let the app run
    ///   show           what the screen shows
    ///   press/release BUTTON, hold BUTTON SECONDS   an OVRInput button of the active controller
    ///   swipe left|right|up|down   a stroke on its touchpad; look YAW [PITCH]   turn head and controller
    ///   controller NAME   the active OVRInput controller; headset off|on; hover PATH   pointer onto an object
    ///   network off|on  the device's network (Wi-Fi) is switched off / on
    ///   drag PATH DX DY   press the object and drag it by (DX, DY), e.g. a list's Scroll View by 0 300 scrolls down
    ///   usb mount FOLDER, usb unmount   a USB stick holding that folder is plugged in / pulled out
    ///   stroke DX DY   a finger drawn on the touchpad from its centre by (DX, DY), e.g. 0.05 0.8 up
    ///   press/release PATH   the pointer down on an object and up again; swipe DIR held ... lift   a stroke
    ///                  whose finger stays on the pad; volume up|down   the device's volume key
    ///   quit
    /// </summary>
    public static class Program
    {
        private const float Frame = 1f / 60f;

        /// <summary>The scene loaded at launch: LoadingScene, or another the host builds (--scene UITweaks).</summary>
        public static string FirstScene = "LoadingScene";

        public static int Main(string[] args)
        {
            TextReader input = Console.In;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--device") SetDevice(args[++i]);
                else if (args[i] == "--scene") FirstScene = args[++i];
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
            if (Application.quitRequested) Console.WriteLine("(the app has quit)");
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
            var member = name.Substring(name.LastIndexOf('.') + 1);
            var field = type.GetField(member);
            if (field != null) field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            else type.GetProperty(member).SetValue(null, Convert.ChangeType(value, type.GetProperty(member).PropertyType, CultureInfo.InvariantCulture));
        }

        /// <summary>Loads the app as Unity does at launch: the first scene of the build (or the one asked for).</summary>
        public static void Start()
        {
            Application.platform = RuntimePlatform.Android;
            Application.quitRequested = false;
            // A debug build: the APK's debug flag (the device's DebugMode) and Unity's development build go together.
            Debug.isDebugBuild = com.quavilor.vrgallery.mediaprovider.MediaController.DebugMode;
            OVRInput.SetActiveController(OVRInput.Controller.RTrackedRemote);
            UnityEngine.SceneManagement.SceneManager.LoadScene(FirstScene);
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
            // The run's scripts leave with it: a next run's scene loads reach only its own (as a new process would).
            foreach (var e in new[] { "sceneLoaded", "sceneUnloaded" })
            {
                typeof(UnityEngine.SceneManagement.SceneManager).GetField(e, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            }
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
                case "press" when argument.Contains('/'):
                case "release" when argument.Contains('/'):
                    Press(Find(argument), parts[0] == "press");
                    Wait(0.1f);
                    break;
                case "press":
                case "release":
                    OVRInput.SetButton(Parse<OVRInput.Button>(argument), parts[0] == "press");
                    Wait(0.1f);
                    break;
                case "hold":
                    var held = argument.Split(' ');
                    OVRInput.SetButton(Parse<OVRInput.Button>(held[0]), true);
                    Wait(float.Parse(held[1], CultureInfo.InvariantCulture));
                    OVRInput.SetButton(Parse<OVRInput.Button>(held[0]), false);
                    Step();
                    Step();
                    break;
                case "swipe":
                    Swipe(argument);
                    break;
                case "stroke":
                    var by = argument.Split(' ').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                    OVRInput.SetTouch(OVRInput.Touch.One, true);
                    for (int i = 0; i <= 12; i++)
                    {
                        OVRInput.SetAxis2D(OVRInput.Axis2D.PrimaryTouchpad, new Vector2(by[0], by[1]) * (i / 12f));
                        Step();
                    }
                    goto case "lift";
                case "lift":
                    OVRInput.SetTouch(OVRInput.Touch.One, false);
                    Step();
                    OVRInput.SetAxis2D(OVRInput.Axis2D.PrimaryTouchpad, Vector2.zero);
                    Wait(0.5f);
                    break;
                case "volume":
                    com.unity3d.player.UnityPlayerActivity.PressKey(argument == "up" ? 24 : 25);
                    Wait(0.1f);
                    com.unity3d.player.UnityPlayerActivity.ReleaseKey();
                    Wait(0.5f);
                    break;
                case "look":
                    var angles = argument.Split(' ').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                    var rotation = Quaternion.Euler(angles.Length > 1 ? angles[1] : 0f, angles[0], 0f);
                    Camera.main.transform.rotation = rotation;
                    OVRInput.SetControllerPose(OVRInput.Controller.Active, rotation, Vector3.zero, false);
                    Wait(0.5f);
                    break;
                case "controller":
                    OVRInput.SetActiveController(Parse<OVRInput.Controller>(argument));
                    Wait(0.5f);
                    break;
                case "headset":
                    if (argument == "on") OVRManager.RaiseHMDMounted();
                    else OVRManager.RaiseHMDUnmounted();
                    EngineLoop.SetPaused(argument != "on");
                    Wait(0.5f);
                    break;
                case "network":
                    Application.internetReachability = argument == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    Wait(0.5f);
                    break;
                case "hover":
                    Hover(Find(argument));
                    Wait(0.5f);
                    break;
                case "drag":
                    var words = argument.Split(' ');
                    Drag(Find(string.Join(" ", words.Take(words.Length - 2))), new Vector2(float.Parse(words[^2], CultureInfo.InvariantCulture), float.Parse(words[^1], CultureInfo.InvariantCulture)));
                    Wait(1f);
                    break;
                case "usb":
                    if (argument == "unmount") com.quavilor.androidvrframework.utils.OtgMountReceiver.Unmount();
                    else com.quavilor.androidvrframework.utils.OtgMountReceiver.Mount(argument.Substring(argument.IndexOf(' ') + 1).Trim());
                    Wait(0.5f);
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("! unknown command: " + parts[0]);
                    break;
            }
            return true;
        }

        /// <summary>An active object by its path of names from a root, e.g. Container/HomeController/HomeView/Tabs/Pictures.</summary>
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

        private static T Parse<T>(string name) where T : struct => Enum.Parse<T>(name, true);

        private static GameObject _hovered;

        /// <summary>The pointer moves onto the target (and off the one it was on).</summary>
        public static void Hover(GameObject target)
        {
            var data = new PointerEventData(EventSystem.current) { position = target != null ? (Vector2)target.transform.position : Vector2.zero };
            MovePointer(target, data);
        }

        /// <summary>As Unity's input module: exit to the old object and each parent below the common ancestor of old and new, enter to the new one and each parent below it.</summary>
        private static void MovePointer(GameObject target, PointerEventData data)
        {
            if (_hovered == target) return;
            var common = target == null || _hovered == null ? null : target.transform;
            while (common != null && !_hovered.transform.IsChildOf(common)) common = common.parent;
            for (var t = _hovered != null ? _hovered.transform : null; t != null && t != common; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
            _hovered = target;
            for (var t = target != null ? target.transform : null; t != null && t != common; t = t.parent) ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
        }

        /// <summary>A finger stroke across the controller's touchpad, from one side to the other.</summary>
        private static void Swipe(string direction)
        {
            var end = direction.StartsWith("left") ? Vector2.left : direction.StartsWith("right") ? Vector2.right : direction.StartsWith("up") ? Vector2.up : Vector2.down;
            OVRInput.SetTouch(OVRInput.Touch.One, true);
            for (int i = 0; i <= 6; i++)
            {
                OVRInput.SetAxis2D(OVRInput.Axis2D.PrimaryTouchpad, (end * (i / 3f - 1f)) * 0.6f);
                Step();
            }
            // "held": the finger stays on the pad until `lift`.
            if (direction.EndsWith(" held")) return;
            OVRInput.SetTouch(OVRInput.Touch.One, false);
            Step();
            OVRInput.SetAxis2D(OVRInput.Axis2D.PrimaryTouchpad, Vector2.zero);
            Wait(0.5f);
        }

        /// <summary>The pointer presses the target and drags it by delta (in its canvas' units) over a sixth of a second.</summary>
        public static void Drag(GameObject target, Vector2 delta)
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = target.transform.position };
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler);
            for (int i = 0; i < 10; i++)
            {
                data.position += delta / 10f;
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
                Step();
            }
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>The pointer goes down on the target and stays; or comes up (a click) and leaves it.</summary>
        public static void Press(GameObject target, bool down)
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            if (down)
            {
                MovePointer(target, data);
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
                return;
            }
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            MovePointer(null, data);
        }

        public static void Click(GameObject target)
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            MovePointer(target, data);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            Step();
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
            Step();
            MovePointer(null, data);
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
            // The tweak scene has no state machine: the pointer settings its areas switch instead.
            if (FirstScene == "UITweaks") sb.AppendLine("scene: UITweaks, pointer smoothing " + (Solutions.VRBasics.Scripts.SmoothPointer.DisableSmoothness ? "off" : "on") + ", aim assist " + (Solutions.VRBasics.Scripts.AimAssistArea.AssistantsEnable ? "on" : "off"));
            else sb.AppendLine("state: " + (controller != null && controller.CurrentState != null ? controller.CurrentState.name : "(loading)"));
            var view = controller?.ReorientController?.transform.parent;
            if (view != null && view.rotation != Quaternion.identity) sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "view turned: yaw {0:0}, pitch {1:0}", Mathf.DeltaAngle(0f, view.eulerAngles.y), Mathf.DeltaAngle(0f, view.eulerAngles.x)));
            // The story player's effect clip and music, which the video plug-in plays.
            var story = com.quavilor.androidvrvideo.VideoController.getInstance();
            if (story.StoryEffect != null || story.BgmPlaying) sb.AppendLine("story effect: " + (story.StoryEffect ?? "none") + ", music: " + (story.BgmPlaying ? "track " + story.BgmTrack : "off"));
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) Show(root, 1f, sb);
            return sb.ToString();
        }

        /// <summary>An object's rect in its root's space (x, y), as the screen sees it with the root in front (a recentre turns the content's container).</summary>
        private static Rect RootRect(RectTransform rect)
        {
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            var (min, max) = (rect.root.InverseTransformPoint(corners[0]), rect.root.InverseTransformPoint(corners[2]));
            return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
        }

        private static void Show(Transform t, float alpha, StringBuilder sb, Rect? clip = null)
        {
            if (!t.gameObject.activeInHierarchy) return;
            // A scroll view's viewport masks its content: what lies outside it is not seen.
            if (clip != null && t is RectTransform r && !RootRect(r).Overlaps(clip.Value)) return;
            if (t.parent != null && t.parent.GetComponent<ScrollRect>()?.viewport == t)
            {
                var view = RootRect((RectTransform)t);
                clip = new Rect(view.x + 1f, view.y + 1f, view.width - 2f, view.height - 2f);
            }
            var group = t.GetComponent<CanvasGroup>();
            if (group != null) alpha = group.ignoreParentGroups ? group.alpha : alpha * group.alpha;
            if (alpha <= 0f) return;
            // Culled graphics are not drawn; a button whose graphics are all culled is not seen.
            var renderers = t.GetComponentsInChildren<CanvasRenderer>(true);
            if (renderers.Length > 0 && !renderers.Any(r => r.gameObject.activeInHierarchy && !r.cull)) return;
            var shown = new StringBuilder();
            var text = t.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) shown.Append(" \"" + text.text.Replace("\n", " / ") + "\"");
            var raw = t.GetComponent<RawImage>();
            // The part of the texture shown; a grid tile shows its slot of the list's atlas, holding its file's picture.
            var tile = raw?.GetComponentInParent<GalleryButton>()?.GetFile() as Solutions.ContentManaging.Models.TexturedFile;
            if (raw != null && raw.enabled && raw.texture != null) shown.Append(" [image " + Mathf.RoundToInt(raw.texture.width * raw.uvRect.width) + "x" + Mathf.RoundToInt(raw.texture.height * raw.uvRect.height)
                + (tile != null ? ": " + System.IO.Path.GetFileName(tile.Data) + " " + tile.Width + "x" + tile.Height : "") + "]");
            // A picture turned in its plane (the viewer's Rotate): clockwise degrees.
            var turned = (360 - Mathf.RoundToInt(t.eulerAngles.z) % 360) % 360;
            if (raw != null && raw.enabled && raw.texture != null && turned != 0) shown.Append(" [turned " + turned + "°]");
            // The video plug-in draws the subtitle text into its subtitle texture.
            var video = com.quavilor.androidvrvideo.VideoController.getInstance();
            if (raw != null && raw.enabled && raw.texture != null && video.SubtitleTextureId != 0 && raw.texture.GetNativeTexturePtr() == new IntPtr(video.SubtitleTextureId)) shown.Append(" \"" + video.RenderedSubtitle.Replace("\n\n", " / ") + "\"");
            var icon = t.GetComponent<Image>();
            if (icon != null && icon.enabled && icon.sprite != null) shown.Append(" [sprite " + icon.sprite.name + "]");
            var sprite = t.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled && sprite.sprite != null) shown.Append(" [sprite " + sprite.sprite.name + "]");
            var sound = t.GetComponent<AudioSource>();
            if (sound != null && sound.oneShotCount > 0) shown.Append(" [sound " + sound.lastOneShotClip.name + ", " + sound.oneShotCount + " played]");
            var slider = t.GetComponent<Slider>();
            if (slider != null) shown.Append(" [slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
            var toggle = t.GetComponent<Toggle>();
            if (toggle != null) shown.Append(toggle.isOn ? " [on]" : " [off]");
            if (t.GetComponent<IPointerClickHandler>() != null || t.GetComponent<IPointerDownHandler>() != null)
            {
                var selectable = t.GetComponent<CustomSelectable>();
                shown.Append(selectable != null && !selectable.interactable ? " (button, disabled)" : selectable?.animator?.GetBool("Selected") == true ? " (button, selected)" : " (button)");
            }
            if (shown.Length > 0) sb.AppendLine(PathOf(t) + shown);
            for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), alpha, sb, clip);
        }
    }
}
