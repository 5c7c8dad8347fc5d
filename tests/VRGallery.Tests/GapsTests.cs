/*
 * Builds small object graphs directly instead of running the whole app, using the host's scene
 * builder, reflection on private fields and simulated OVRInput. Time is advanced by stepping the
 * engine loop in 1/60 s frames. World and InputManagerOf create the cursor, the sounds and an
 * inactive InputManager holding one GearVRControllerInput prefab per (platforms, controller type);
 * activating that object is what wakes the manager. The manager keeps its created sources in
 * static fields, so ForgetInputSources clears them before each world. Dispose stops the host and
 * resets simulated input, back flags and stored sort choices so tests don't see each other's
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.CustomAnimator;
using Solutions.InputManager.InputSource;
using Solutions.InputManager.Scripts;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace GalleryTests
{
    using Object = UnityEngine.Object;

    /// <summary>The pieces the first commit lacked, driven through the first-commit code that calls them.</summary>
    public class GapsTests : IDisposable
    {
        /// <summary>
        /// Frame length used by Wait and by the checks that step single frames. Wait(0.5f)
        /// therefore runs about 30 frames.
        /// </summary>
        private const float Frame = 1f / 60f;

        public GapsTests()
        {
            // Runs before every test. The platform the input manager treats as loaded follows from
            // this value.
            Application.platform = RuntimePlatform.Android;
        }

        public void Dispose()
        {
            Host.Program.Stop();
            ForgetInputSources();
            OVRInput.ResetState();
            // Static back-click flags that BackController sets and the decisions read; they would
            // otherwise carry over into the next test.
            Back.ClickedOnce = Back.ClickedTwice = false;
            // Keys that the sort dialog test stores, removed so the dialog's defaults apply
            // elsewhere.
            PlayerPrefs.DeleteKey("SortByKey");
            PlayerPrefs.DeleteKey("OrderKey");
        }

        [Fact]
        public void StyleViewFindsItsNamedButtonsBelowItAndKeepsOneSelected()
        {
            // The view itself is named TopButton and carries a ToggleButton. AlignmentTopButton
            // must still resolve to the child of that name, not to the view.
            var view = new GameObject("TopButton").AddComponent<StyleView>();
            view.gameObject.AddComponent<ToggleButton>();
            var hidden = new GameObject("Hidden");
            hidden.transform.SetParent(view.transform);
            // An inactive child's subtree is searched as well, so Style2Button under it must still
            // be found.
            hidden.SetActive(false);
            var style2 = Toggle("Style2Button", hidden.transform);
            // A Style3Button object without a ToggleButton comes first. The lookup has to pass
            // over it to the nested one that has the component.
            new GameObject("Style3Button").transform.SetParent(view.transform);
            var group = new GameObject("Group");
            group.transform.SetParent(view.transform);
            var style3 = Toggle("Style3Button", group.transform);
            var top = Toggle("TopButton", view.transform);
            foreach (var name in new[] { "Style1Button", "CenterButton", "BottomButton" }) Toggle(name, view.transform);

            view.PopulateOnInspector();
            Assert.Same(style2, view.Style2Button);
            Assert.Same(style3, view.Style3Button);
            Assert.Same(top, view.AlignmentTopButton);

            // Selecting Style3 after Style1 moves the selection. The selected toggle stops being
            // interactable, and the previous one becomes clickable again.
            view.SetStyle(StyleController.Style.Style1);
            view.SetStyle(StyleController.Style.Style3);
            Assert.True(style3.animator.GetBool("Selected"));
            Assert.False(style3.interactable);
            Assert.False(view.Style1Button.animator.GetBool("Selected"));
            Assert.True(view.Style1Button.interactable);
        }

        [Fact]
        public void CustomButtonShowsEachPointerStateAndClicksOnlyWhileInteractable()
        {
            World((PlatformType.Oculus, ControllerType.GearVR));
            var button = new GameObject("Button").AddComponent<CustomButton>();
            var animator = button.gameObject.AddComponent<CustomAnimator>();
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            string After<T>(ExecuteEvents.EventFunction<T> handler) where T : IEventSystemHandler
            {
                // Sends one left-button pointer event and returns the animation the button last
                // asked for. Each step thus checks the state that event leaves.
                ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left }, handler);
                return animator.LastAnimation;
            }

            Assert.Equal("Highlighted", After(ExecuteEvents.pointerEnterHandler));
            Assert.Equal("Pressed", After(ExecuteEvents.pointerDownHandler));
            Assert.Equal("Highlighted", After(ExecuteEvents.pointerUpHandler));
            After(ExecuteEvents.pointerClickHandler);
            Assert.Equal("Normal", After(ExecuteEvents.pointerExitHandler));
            Assert.Equal(1, clicks);

            // Disabling switches the animation at once. Later enter, down and click events keep it
            // Disabled, and the click count stays at 1.
            button.interactable = false;
            Assert.Equal("Disabled", animator.LastAnimation);
            Assert.Equal("Disabled", After(ExecuteEvents.pointerEnterHandler));
            Assert.Equal("Disabled", After(ExecuteEvents.pointerDownHandler));
            After(ExecuteEvents.pointerClickHandler);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void SortByDialogSelectsTheStoredChoiceThenTheClickedOne()
        {
            World((PlatformType.Oculus, ControllerType.GearVR));
            var sortBy = SortBy();
            var view = sortBy.GetComponentInChildren<SortByView>(true);
            // The choices are stored before Show so the dialog reads Size and Ascending from
            // preferences when it opens.
            PlayerPrefs.SetInt("SortByKey", (int)VRGallery.SortBy.Size);
            PlayerPrefs.SetInt("OrderKey", (int)VRGallery.Order.Ascending);
            var toggles = new[] { view.TimeToggle, view.TypeToggle, view.NameToggle, view.SizeToggle, view.AscendingToggle, view.DescendingToggle };

            sortBy.Show();
            Assert.Equal(new[] { false, false, false, true, true, false }, toggles.Select(t => t.animator.GetBool("Selected")));
            // Clicking Name moves the selection within the four sort toggles only. The
            // Ascending/Descending pair keeps its stored choice.
            Host.Program.Click(view.NameToggle.gameObject);
            Assert.Equal(new[] { false, false, true, false, true, false }, toggles.Select(t => t.animator.GetBool("Selected")));
        }

        [Fact]
        public void AutoScrollAreaScrollsItsListWhileHoveredAndStopsOnExit()
        {
            World((PlatformType.Oculus, ControllerType.GearVR));
            var list = new GameObject("List", typeof(RectTransform)).AddComponent<CustomScrollRect>();
            ((RectTransform)list.transform).sizeDelta = new Vector2(100, 100);
            var content = new GameObject("Content", typeof(RectTransform)).GetComponent<RectTransform>();
            content.SetParent(list.transform, false);
            content.anchorMin = content.anchorMax = content.pivot = new Vector2(0.5f, 1f);
            content.sizeDelta = new Vector2(100, 400);
            list.content = content;
            list.movementType = ScrollRect.MovementType.Clamped;
            var holder = new GameObject("ListController");
            // Inactive so the ScrollController doesn't wake before its private scroll rect is
            // assigned.
            holder.SetActive(false);
            var scrollController = holder.AddComponent<ScrollController>();
            Set(scrollController, "m_scrollRect", list);
            var area = new GameObject("AutoScrollDown");
            // The area stays inactive until its fields are filled, and activating it on the next
            // lines starts it with that setup.
            area.SetActive(false);
            var auto = area.AddComponent<AutoScrollController>();
            auto.PopulateOnInspector();
            Set(auto, "scrollController", scrollController);
            auto.velocity = new Vector2(0, 200);
            auto.delayTime = 0.5f;
            area.SetActive(true);
            var pointer = new PointerEventData(EventSystem.current);

            ExecuteEvents.Execute(area, pointer, ExecuteEvents.pointerEnterHandler);
            // Nothing moves during the 0.5 s delay. At 0.9 s, roughly 0.4 s of scrolling at 200
            // per second (about 80) has passed, hence the 50–120 range.
            Wait(0.4f);
            Assert.Equal(0f, content.anchoredPosition.y);
            Wait(0.5f);
            Assert.InRange(content.anchoredPosition.y, 50f, 120f);
            ExecuteEvents.Execute(area, pointer, ExecuteEvents.pointerExitHandler);
            var stopped = content.anchoredPosition.y;
            Wait(0.5f);
            Assert.Equal(stopped, content.anchoredPosition.y);

            ExecuteEvents.Execute(area, pointer, ExecuteEvents.pointerEnterHandler);
            Wait(3f);
            // Three more seconds at 200 per second would pass 300, so the content stops at the
            // clamp (400 minus 100).
            Assert.Equal(300f, content.anchoredPosition.y, 2);
        }

        [Fact]
        public void ReorientTurnsItsContainerToTheRemotesRayWithoutRoll()
        {
            World((PlatformType.Oculus, ControllerType.GearVR));
            var holder = new GameObject("ReorientStateController");
            holder.SetActive(false);
            var controller = holder.AddComponent<ReorientStateController>();
            var container = new GameObject("Container");
            controller.ReorientController = holder.AddComponent<ReorientController>();
            holder.transform.SetParent(container.transform);
            var reorient = ScriptableObject.CreateInstance<ReorientAction>();

            // The remote's pose includes a 30° roll. The container must take the pitch and yaw but
            // none of the roll.
            OVRInput.SetControllerPose(OVRInput.Controller.RTrackedRemote, Quaternion.Euler(20, 70, 30), Vector3.zero, false);
            Wait(0.5f);
            reorient.Act(controller);
            Assert.InRange(Quaternion.Angle(Quaternion.Euler(20, 70, 0), container.transform.rotation), 0f, 1f);

            OVRInput.SetControllerPose(OVRInput.Controller.RTrackedRemote, Quaternion.Euler(0, -20, 0), Vector3.zero, false);
            // After a single frame the turn from 70° to -20° is still under way, leaving the
            // container 45° to 95° from the target. A further second brings it within 1°.
            Wait(Frame);
            reorient.Act(controller);
            Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, -20, 0), container.transform.rotation), 45f, 95f);
            Wait(1f);
            reorient.Act(controller);
            Assert.InRange(Quaternion.Angle(Quaternion.Euler(0, -20, 0), container.transform.rotation), 0f, 1f);
        }

        [Fact]
        public void ToastShowsTheTranslatedTextAndThePluralWithItsCount()
        {
            var toast = Build<ToastController>();
            var text = toast.GetComponentInChildren<Text>(true);

            // Show looks the key up in the app's texts. The count form inserts 3 into the plural
            // sentence.
            toast.Show("out_of_storage");
            Assert.Equal("Not enough free storage. Free some space on the device and open the app again.", text.text);
            toast.Show("video_subtitle_err_most", 3);
            Assert.Equal("You can show up to 3 languages at a time.", text.text);
        }

        [Fact]
        public void InputManagerMakesOnlyTheSourcesOfTheLoadedPlatformAndPicksTheActiveOne()
        {
            // Only the sources marked for the loaded platform are created: the two with
            // PlatformType.Oculus, not the PlatformType.Daydream one.
            World((PlatformType.Oculus | PlatformType.Editor, ControllerType.Gamepad), (PlatformType.Daydream, ControllerType.Daydream),
                (PlatformType.Oculus, ControllerType.GearVR));
            Assert.Equal(2, Object.FindObjectsOfType<InputBase>().Length);
            // Before any frame, the first created source is current. After one frame the active
            // remote set in InputManagerOf makes the GearVR source current.
            Assert.Equal(ControllerType.Gamepad, InputManager.CurrentControllerType);
            Wait(Frame);
            Assert.Equal(ControllerType.GearVR, InputManager.CurrentControllerType);
        }

        [Fact]
        public void InputManagerMakesOnlyTheForcedPlatformsSourcesWhenItIsForced()
        {
            ForgetInputSources();
            var input = InputManagerOf((PlatformType.Oculus, ControllerType.GearVR), (PlatformType.Daydream, ControllerType.Daydream));
            // Both private fields are set while the object is inactive, so the manager sees the
            // forced platform when it wakes.
            Set(input.GetComponent<InputManager>(), "forcePlatform", true);
            Set(input.GetComponent<InputManager>(), "forcedPlatform", PlatformType.Daydream);
            input.SetActive(true);

            Assert.Single(Object.FindObjectsOfType<InputBase>());
            Assert.Equal(ControllerType.Daydream, InputManager.CurrentControllerType);
        }

        [Fact]
        public void ANewInputManagerFallsBackToItsOwnSourceOnceTheFirstIsGone()
        {
            World((PlatformType.Oculus, ControllerType.Gamepad));
            Wait(Frame);
            // Stopping the host removes the first world's objects. The static list is not cleared
            // here, so the new manager starts with the old source gone from the scene.
            Host.Program.Stop();
            InputManagerOf((PlatformType.Oculus, ControllerType.GearVR)).SetActive(true);
            // Read before any frame: the new manager has already fallen back to its own GearVR
            // source.
            var beforeItsFirstFrame = InputManager.CurrentControllerType;
            OVRInput.SetActiveController(OVRInput.Controller.Touchpad);
            // Making the touchpad active and stepping a frame still leaves GearVR current.
            Wait(Frame);

            Assert.Equal(ControllerType.GearVR, beforeItsFirstFrame);
            Assert.Equal(ControllerType.GearVR, InputManager.CurrentControllerType);
        }

        [Fact]
        public void SmoothRotatorTurnsAsFarInATenthOfASecondAtAnyFrameRate()
        {
            World((PlatformType.Oculus, ControllerType.GearVR));
            // The ray pivot of the first input source. Smoothing is turned on for this test,
            // although InputManagerOf creates it off.
            var arm = Object.FindObjectOfType<InputBase>().GetComponentInChildren<SmoothRotator>();
            arm.smoothRotation = true;
            float Turned(int frames)
            {
                arm.transform.rotation = Quaternion.identity;
                OVRInput.SetControllerPose(OVRInput.Controller.RTrackedRemote, Quaternion.Euler(0f, 90f, 0f), Vector3.zero, false);
                // The same 0.1 s is split into this many frames, so the turn should depend on
                // elapsed time rather than on frame count.
                for (int i = 0; i < frames; i++)
                {
                    OVRInput.NextFrame();
                    EngineLoop.Step(0.1f / frames);
                }
                return Quaternion.Angle(Quaternion.identity, arm.transform.rotation);
            }

            // 0.1 s in 12 frames and 0.1 s in 3 frames must turn within 1° of each other.
            Assert.InRange(Turned(12) - Turned(3), -1f, 1f);
        }

        [Fact]
        public void CustomAnimatorPlaysATriggersAnimationPastAnEntryWithoutOne()
        {
            var animator = new GameObject("Button").AddComponent<CustomAnimator>();
            var text = new GameObject("Text").AddComponent<Text>();
            var highlighted = ScriptableObject.CreateInstance<HomeHighlightedAnimation>();
            Set(highlighted, "_textName", "Text");
            Set(highlighted, "_color", Color.red);
            var controller = ScriptableObject.CreateInstance<CustomAnimatorController>();
            // Both entries use the Highlighted trigger, and the first has no animation. SetTrigger
            // has to pass it over to the entry that turns the text red.
            controller.Animations = new[] { new TriggeredAnimation { Trigger = "Highlighted" }, new TriggeredAnimation { Trigger = "Highlighted", Animation = highlighted } };
            Set(animator, "_animatorController", controller);
            // The private render lists are filled by hand, since nothing here runs the component's
            // own lookup.
            Set(animator, "_renderers", new SpriteRenderer[0]);
            Set(animator, "_graphics", new Graphic[] { text });

            animator.SetTrigger("Highlighted");

            Assert.Equal(Color.red, text.color);
        }

        [Fact]
        public void BackControllerTellsAClickADoubleClickAndALongPressApart()
        {
            World((PlatformType.Oculus, ControllerType.GearVR));
            new GameObject("BackController").AddComponent<BackController>();
            var decision = ScriptableObject.CreateInstance<BackDecision>();
            Back.ClickedOnce = Back.ClickedTwice = false;
            // The first click comes later than a double click's reach from the clock's start.
            Wait(1f);

            Press(0.1f);
            // A single 0.1 s click isn't reported at 0.3 s because a second press might still
            // follow. By 0.6 s it counts as a single click.
            Wait(0.3f);
            Assert.False(Back.ClickedOnce);
            Wait(0.3f);
            Assert.True(Back.ClickedOnce);
            Assert.False(Back.ClickedTwice);

            Back.ClickedOnce = false;
            Wait(1f);
            // Two 0.1 s presses 0.1 s apart count as a double click. Only ClickedTwice is set and
            // the single click is not reported.
            Press(0.1f);
            Wait(0.1f);
            Press(0.1f);
            Wait(1f);
            Assert.True(Back.ClickedTwice);
            Assert.False(Back.ClickedOnce);

            // A press held past LongClickTime is a long press, so no single click is reported a
            // second later.
            Press(Back.LongClickTime + 0.1f);
            Wait(1f);
            Assert.False(Back.ClickedOnce);

            // A short click reaches the state graph's BackDecision in time.
            Press(Frame * 3);
            // Steps up to one second of frames until the short click registers. The extra frame
            // follows before the decision is asked.
            for (int i = 0; i < 60 && !Back.ClickedOnce; i++) Wait(Frame);
            Wait(Frame);
            Assert.True(decision.Decide(null));
        }

        [Fact]
        public void ProviderFactoryGivesForEachTypeAProviderOfThatType()
        {
            var subCategory = new VRGallery.SubCategory { DisplayName = "a.mp4" };
            var folder = new VRGallery.Folder { DisplayName = "a" };
            // These types are left out of the check. Every other value in the enum must map to a
            // provider.
            var unprovided = new[] { ProviderType.GooglePhotosAccountList, ProviderType.Facebook, ProviderType.FacebookCaptureProvider,
                ProviderType.FacebookCaptureProviderPage, ProviderType.FacebookCaptureProviderTimeline, ProviderType.GoogleDriveCaptureProvider,
                ProviderType.OneDriveCaptureProvider, ProviderType.OAuthGoogleMyBusinessStories };
            var types = Enum.GetValues(typeof(ProviderType)).Cast<ProviderType>().Except(unprovided).ToList();

            Solutions.ContentManaging.Interfaces.IContentProvider Provider(ProviderType type)
            {
                // The two-argument overload is tried first. A type that can't take sub-categories
                // throws InvalidCastException and is retried with a folder.
                try { return ProviderFactory.Get(type, subCategory, subCategory); }
                catch (InvalidCastException) { return ProviderFactory.Get(type, folder); }
            }

            // The recommended viewer list reports its grid's type, which StartVideoPlayerAction maps to its video list.
            var expected = types.Select(t => t == ProviderType.RecommendedContentViewerList || t == ProviderType.RecommendedVideoList ? ProviderType.RecommendedContentList : t);
            // Each remaining type, in enum order, must yield a provider reporting the same type,
            // apart from the mapping described above.
            Assert.Equal(expected, types.Select(t => Provider(t).GetProviderType()));
        }

        // ---- helpers ----

        private static ToggleButton Toggle(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<ToggleButton>();
        }

        private static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) == null) type = type.BaseType;
            type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).SetValue(target, value);
        }

        /// <summary>The sort dialog with its six toggles.</summary>
        internal static SortByController SortBy()
        {
            return Build<SortByController>(new Dictionary<Type, (string, Type)[]>
            {
                // Each name becomes a child ToggleButton of SortByView, so the view's six toggle
                // fields have objects to bind to.
                [typeof(SortByView)] = new[] { "TimeToggle", "TypeToggle", "NameToggle", "SizeToggle", "AscendingToggle", "DescendingToggle" }
                    .Select(name => (name, typeof(ToggleButton))).ToArray()
            });
        }

        /// <summary>T with everything it references, wired as MainScene is (the host's scene builder).</summary>
        private static T Build<T>(Dictionary<Type, (string, Type)[]> named = null) where T : Component
        {
            var builder = new Host.SceneBuilder(named ?? new Dictionary<Type, (string, Type)[]>(), Type.EmptyTypes);
            // Editing stays on only while the builder adds and finishes. The finally turns it off
            // even if building throws.
            EngineLoop.Editing = true;
            try
            {
                var component = builder.Add<T>(typeof(T).Name);
                builder.Finish();
                return component;
            }
            finally
            {
                EngineLoop.Editing = false;
            }
        }

        /// <summary>
        /// As the app starts: the cursor, the sounds and an input manager holding one input source
        /// prefab per (platforms, type), each a headset remote whose ray pivot follows its rotation.
        /// </summary>
        private static void World(params (PlatformType Platforms, ControllerType Type)[] sources)
        {
            // The sources left in the static fields by an earlier world are forgotten first, so
            // only this world's sources count.
            ForgetInputSources();
            InputManagerOf(sources).SetActive(true);
        }

        /// <summary>The world's objects, its input manager's object left inactive (not yet awake).</summary>
        private static GameObject InputManagerOf(params (PlatformType Platforms, ControllerType Type)[] sources)
        {
            // RTrackedRemote is made the active controller before anything is built, which is why
            // GearVR sources become current after a frame.
            OVRInput.SetActiveController(OVRInput.Controller.RTrackedRemote);
            Build<CursorController>();
            Build<SoundController>();
            var prefabs = sources.Select(s =>
            {
                var source = new GameObject(s.Type.ToString()).AddComponent<GearVRControllerInput>();
                var pivot = new GameObject("RayPivot").AddComponent<SmoothRotator>();
                pivot.transform.SetParent(source.transform);
                // Rotation smoothing is off by default so the ray pivot follows the remote's pose
                // at once.
                pivot.smoothRotation = false;
                source.supportedPlatform = s.Platforms;
                Set(source, "controllerType", s.Type);
                Set(source, "rayPivot", pivot.transform);
                // Each configured source becomes a prefab that the manager creates copies from
                // when it wakes.
                EngineLoop.MakePrefab(source.gameObject);
                return (InputBase)source;
            }).ToArray();
            var input = new GameObject("InputManager");
            // Inactive so the private prefab list is in place before the manager wakes; callers
            // activate it, possibly after setting more fields.
            input.SetActive(false);
            Set(input.AddComponent<InputManager>(), "controllerPrefabs", prefabs);
            return input;
        }

        /// <summary>The input manager's sources outlive it (static); a new run of the app starts without them.</summary>
        private static void ForgetInputSources()
        {
            ((IList)typeof(InputManager).GetField("instantiatedControllers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            // Clearing the current source too means the next manager picks its own instead of a
            // destroyed one.
            typeof(InputManager).GetField("_currentController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        private static void Wait(float seconds)
        {
            for (float t = 0; t < seconds; t += Frame)
            {
                // New input is applied before each engine step, so every frame sees that frame's
                // buttons and poses.
                OVRInput.NextFrame();
                EngineLoop.Step(Frame);
            }
        }

        private static void Press(float seconds)
        {
            // Back stays down for the given time and is then released. The release is seen on the
            // next Wait's first frame.
            OVRInput.SetButton(OVRInput.Button.Back, true);
            Wait(seconds);
            OVRInput.SetButton(OVRInput.Button.Back, false);
        }
    }
}
