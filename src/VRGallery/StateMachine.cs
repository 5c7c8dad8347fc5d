/*
 * Defines the states and commands of a navigation state machine, plus a singleton MonoBehaviour
 * that maps each state and command pair to a TransitionTask. A subclass registers its pairs in
 * AddTransitions and names the starting state in Initialize. Awake runs both once, then copies
 * any-state entries onto every registered state. Callers send commands through the static Post
 * overloads. Post looks up the current state, moves to the task's next state either at once or
 * after a spell in Wait, records the command and runs the task's action. A stack of states, filled
 * by PushPreviousState, lets a transition return to an earlier state and is trimmed by enum value
 * after each move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VRGallery;

namespace VRGallery
{
    /// <summary>
    /// Wait, Stack, Same and Any are control values that Post and DecideNextState handle specially.
    /// DecideNextState compares states by their numeric values with &gt;=, so these numbers rank
    /// the other states against each other.
    /// </summary>
    public enum State
    {
        Wait,
        Stack,
        Same,
        Any,

        Splash = 100,
        Home = 200,
        MoreInfo = 300,
        Grid = 400,
        StorageGrid = 500,
        SubCategoryGrid = 600,
        StoryDetailsGrid = 700,
        SortBy = 800,
        Viewer = 900,
        ViewerIntro = 950,
        Slideshow = 1000,
        BrightnessMenu = 1100,
        MediaFilterList = 1200,
        WaitFilterApply = 1250,
        ViewModeMenu = 1300,
        VideoPlayer = 1400,
        StoryPlayer = 1500,
        SeekingBySwipe = 1559,
        SeekingVideo = 1600,
        SeekingStory = 1601,
        Zoom = 1700,
        VolumeMenu = 1800,
        SpeedButtonLongPress = 1900,
        MoreMenu = 2000,
        VideoList = 2100,
        Subtitles = 2200,
        VideoViewModeMenu = 2300,
        VideoBrightnessMenu = 2400,
        HandHeldMenu = 2500,
        HandHeldSubMenu = 2600,
        ReorientingByButton = 2700,
        ReorientByClick = 2800,
        NoHeadsetMounted = 2900,
        Paused = 2901,

    }

    /// <summary>
    /// Post looks up a command together with the current state, and a command with no entry for
    /// that state is ignored without error.
    /// </summary>
    public enum Command
    {
        Back,
        MediaThumbClick,
        FolderThumbClick,
        MediaServerRootThumbClick,
        MediaServerThumbClick,
        MediaServerItemThumbClick,
        EventThumbClick,
        SubCategoryThumbClick,
        BackThumbClick,
        RecommendedTabClick,
        PicturesTabClick,
        AlbumsTabClick,
        StoriesTabClick,
        StorageTabClick,
        SideListItemClick,
        DoubleBack,
        BackUIClick,
        NavigateUp,
        ExitStorageGrid,
        BreadcrumbItemClick,
        CorruptedFileClick,
        ClusterFileClick,
        BrightnessClick,
        ViewModeClick,
        SlideshowClick,
        ChooseViewMode,
        ChangePerspective,
        ClickOut,
        RotateImage,
        ReorientByClick,
        ReorientByButton,
        MenuTimeout,
        CloseClick,
        Swipe,
        ChangeBrightness,
        MoreInfoClick,
        PlayClick,
        RewindLongPress,
        FastForwardLongPress,
        StartSeek,
        EndSeek,
        MenuPlayClick,
        VideoComplete,
        OpenVideoList,
        HorizontalListClick,
        CloseHorizontalList,
        OpenMediaFilterList,
        ChangeZoomState,
        TriggerLongPress,
        GoToHome,
        EndLongPress,
        Next,
        SelectSubtitle,
        SubtitlesClick,
        LanguageClick,
        SelectLanguage,
        ClickMoreMenu,
        OpenSubtitles,
        CloseSubtitles,
        StopZoom,
        CompleteReorient,
        GridScan,
        GridReload,
        OpenSortBy,
        CancelSortBy,
        DoneSortBy,
        VolumeMenuClick,
        ChangeSubtitleStyle,
        ChangeSubtitleAlignment,
        OnMountHMD,
        StoryComplete,
        StartViewerIntro,
        ViewerIntroTimeOut,
        OnUnmountHMD,
        ReorientByHandHeld,
        CloseHandHeldMenu,
        AspectRatioClick,
        EndSeekBySwipe,
        StartSeekBySwipe,
        ControllerChanged,
        VideoFatalError,
        Start,
        DeepLinkStart,
        FinishDeeplinkFlow,
        ShowToast,
        PauseApp,
        ResumeApp,
        CompleteFilter
    }
}

/// <summary>
/// Only one instance is kept, and the static field lets the static Post methods reach its
/// dictionary and states without a reference.
/// </summary>
public abstract class StateMachine : MonoBehaviour
{
    /// <summary>
    /// Holds at most one task per state and command pair, namely the first one registered.
    /// </summary>
    private Dictionary<Transition, TransitionTask> m_dictionary;
    private Stack<State> m_stack;

    private State m_currentState;
    /// <summary>
    /// The state left by the last matched command, which State.Same returns to and
    /// PushPreviousState saves.
    /// </summary>
    private State m_previousState;

    private Command m_lastCommand;
    private object[] m_lastCommandParams;

    /// <summary>
    /// States named explicitly in AddTransition, which are the targets for any-state expansion.
    /// </summary>
    private List<State> stateList = new List<State>();
    /// <summary>
    /// Parallel to anyStateTaskList, so index j of one list pairs with index j of the other.
    /// </summary>
    private List<Command> anyStateCommandList = new List<Command>();
    private List<TransitionTask> anyStateTaskList = new List<TransitionTask>();

    private static StateMachine instance;

    protected StateMachine()
    {
    }

    /// <summary>
    /// A second StateMachine destroys its whole GameObject, so the first instance stays the one
    /// Post uses.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            Init();
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// AddTransitions must run before AddAnyStateTransition. That way explicit entries are already
    /// in the dictionary and win over any-state entries for the same pair, and stateList is
    /// complete before expansion.
    /// </summary>
    private void Init()
    {
        instance = this;
        instance.m_stack = new Stack<State>();
        m_dictionary = new Dictionary<Transition, TransitionTask>();

        instance.AddTransitions();

        AddAnyStateTransition();

        m_currentState = Initialize();
    }

    /// <summary>
    /// Skips a state when the any-state task would lead into that same state, so an Any plus
    /// GoToHome entry leading to Home is added for Grid but not for Home. Pairs already in the
    /// dictionary keep their explicit task.
    /// </summary>
    private void AddAnyStateTransition()
    {
        for (int i = 0; i < stateList.Count; i++)
        {
            for (int j = 0; j < anyStateCommandList.Count; j++)
            {
                if (stateList[i] != anyStateTaskList[j].NextState)
                {
                    AddTransition(stateList[i], anyStateCommandList[j], anyStateTaskList[j]);
                }
            }
        }
    }

    /// <summary>
    /// Dictionary key whose equality and hash use only the state and the command.
    /// </summary>
    class Transition
    {
        private readonly State state;
        private readonly Command command;

        public Transition(State state, Command command, UnityEngine.Events.UnityAction action = null)
        {
            this.state = state;
            this.command = command;
        }

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + state.GetHashCode();
            hash = hash * 23 + command.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            Transition other = obj as Transition;
            return other != null && state == other.state && command == other.command;
        }
    }

    /// <summary>
    /// What a matched command yields: the state to go to, the action to run with the posted
    /// parameters, and the seconds to spend in Wait first.
    /// </summary>
    public class TransitionTask
    {
        public TransitionTask(State nextState, UnityEngine.Events.UnityAction<object[]> action = null, float transitionTime = 0)
        {
            NextState = nextState;
            Action = action;
            TransitionTime = transitionTime;
        }

        public State NextState
        {
            get;
            private set;
        }

        public UnityEngine.Events.UnityAction<object[]> Action
        {
            get;
            private set;
        }

        public float TransitionTime
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Called last in Init, and its result becomes the starting state.
    /// </summary>
    protected abstract State Initialize();

    /// <summary>
    /// Subclasses register every transition here, and it runs once, inside Awake.
    /// </summary>
    protected abstract void AddTransitions();

    protected TransitionTask AddTransition(State state, Command[] commands, TransitionTask task)
    {
        for (int i = 0; i < commands.Length; i++)
        {
            AddTransition(state, commands[i], task);
        }

        return task;
    }

    protected TransitionTask AddTransition(State[] states, Command command, TransitionTask task)
    {
        for (int i = 0; i < states.Length; i++)
        {
            AddTransition(states[i], command, task);
        }

        return task;
    }

    /// <summary>
    /// An Any entry is stored under its own key and also queued for expansion, while other states
    /// are listed once. If the pair already exists, the new task is dropped silently, but the task
    /// is still returned.
    /// </summary>
    protected TransitionTask AddTransition(State state, Command command, TransitionTask task)
    {
        Transition transition = new Transition(state, command);

        if (state == State.Any)
        {
            anyStateCommandList.Add(command);
            anyStateTaskList.Add(task);
        }
        else if (!stateList.Contains(state))
        {
            stateList.Add(state);
        }

        if (!m_dictionary.ContainsKey(transition))
        {
            m_dictionary.Add(transition, task);
        }

        return task;
    }

    protected TransitionTask AddTransition(State[] states, Command[] commands, TransitionTask task)
    {
        for (int i = 0; i < states.Length; i++)
        {
            AddTransition(states[i], commands, task);
        }

        return task;
    }

    private void RemoveTransition(State state, Command command)
    {
        m_dictionary.Remove(new Transition(state, command));
    }

    /// <summary>
    /// Meant for a task's action: Post sets m_previousState to the state the command left before
    /// running the action, so this saves that state for a later transition to State.Stack.
    /// </summary>
    protected void PushPreviousState()
    {
        m_stack.Push(m_previousState);
    }

    /// <summary>
    /// Waits on a coroutine of the instance, so the lookup uses whatever state is current when the
    /// time runs out, not when this was called.
    /// </summary>
    public static void Post(Command command, float time, params object[] param)
    {
        instance.StartCoroutine(instance.DelayedPost(command, time, param));
    }

    public static void Post(Command command, float time)
    {
        instance.StartCoroutine(instance.DelayedPost(command, time, null));
    }

    private System.Collections.IEnumerator DelayedPost(Command command, float time, params object[] param)
    {
        yield return new WaitForSeconds(time);
        Post(command, param);
    }

    public static void Post(Command command)
    {
        Post(command, null);
    }

    /// <summary>
    /// Reposts against the current state, so the same command may match a different transition or
    /// none.
    /// </summary>
    protected void RepeatLastCommand()
    {
        Post(m_lastCommand, m_lastCommandParams);
    }

    private void ExecuteDelayed(UnityEngine.Events.UnityAction action, float time)
    {
        StartCoroutine(ExecuteDelayedCoroutine(action, time));
    }

    private System.Collections.IEnumerator ExecuteDelayedCoroutine(UnityEngine.Events.UnityAction action, float time)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    /// <summary>
    /// Stack pops the saved state, and Pop throws if the stack is empty. Same returns to the
    /// previous state. The loop then pops entries whose value is at least the new state's, always
    /// leaving one. For example, with Grid (400) on top of Home (200) and a new state of Grid, 400
    /// &gt;= 400 pops Grid, and the single remaining entry ends the loop.
    /// </summary>
    private void DecideNextState(State next)
    {
        if (next.Equals(State.Stack))
        {
            m_currentState = m_stack.Pop();
        }
        else if (next.Equals(State.Same))
        {
            m_currentState = m_previousState;
        }
        else
        {
            m_currentState = next;
        }

        while (m_stack.Count > 1 && m_stack.Peek() >= m_currentState)
        {
            m_stack.Pop();
        }
    }

    /// <summary>
    /// Requires Awake to have run first, since every step goes through the static instance.
    /// </summary>
    public static void Post(Command command, params object[] param)
    {
        TransitionTask result;
        Transition transition = new Transition(instance.m_currentState, command);

        if (instance.m_dictionary.TryGetValue(transition, out result))
        {
            instance.m_previousState = instance.m_currentState;
            instance.m_currentState = result.NextState;

            float time = result.TransitionTime;
            if (time > 0)
            {
                // While waiting, only commands registered for State.Wait can match, and the
                // delayed lambda then resolves the real target.
                instance.m_currentState = State.Wait;
                instance.ExecuteDelayed(() =>
               {
                   instance.DecideNextState(result.NextState);
               }, time);
            }
            else
            {
                instance.DecideNextState(result.NextState);
            }

            // Recorded only for matched commands, so RepeatLastCommand never replays an ignored
            // one.
            instance.m_lastCommand = command;
            instance.m_lastCommandParams = param;

            // For an immediate transition the action sees the new state, but for a delayed one it
            // runs while the machine is still in Wait.
            result.Action?.Invoke(param);
        }
    }
}
