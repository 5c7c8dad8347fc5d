/*
 * Builds a small state graph by hand on a ReorientStateController and steps the engine loop to
 * check how back presses drive it. Home goes to Grid on a back press and pushes itself. Grid goes
 * to the controller's StackState, which the test expects to resolve to the pushed Home.
 */
using Quabevia;
using UnityEngine;
using Xunit;

namespace GalleryTests
{
    using State = Quabevia.State;
    using Action = Quabevia.Action;

    public class StateMachineTests
    {
        /// <summary>
        /// States are ScriptableObject instances; the name only makes assertion failures readable.
        /// </summary>
        private static State NewState(string name, params Transition[] transitions)
        {
            var state = ScriptableObject.CreateInstance<State>();
            state.name = name;
            state.Transitions = transitions;
            return state;
        }

        /// <summary>
        /// Gives a transition a single decision, and an empty rather than null list of false
        /// actions.
        /// </summary>
        private static Transition On(Decision decision, State trueState, State falseState, params Action[] trueActions)
        {
            return new Transition { Decision = new[] { decision }, TrueState = trueState, TrueActions = trueActions, FalseState = falseState, FalseActions = new Action[0] };
        }

        [Fact]
        public void BackPressInsideItsWindowMovesOnAndStackStateReturnsToThePushedState()
        {
            var go = new GameObject("StateController");
            var controller = go.AddComponent<ReorientStateController>();
            controller.RemainState = NewState("Remain");
            controller.StackState = NewState("Stack");
            var grid = NewState("Grid");
            var home = NewState("Home", On(ScriptableObject.CreateInstance<BackDecision>(), grid, controller.RemainState, ScriptableObject.CreateInstance<PushPreviousStateAction>()));
            grid.Transitions = new[] { On(ScriptableObject.CreateInstance<BackDecision>(), controller.StackState, controller.RemainState) };
            controller.CurrentState = home;
            try
            {
                // With no back click pending, the decision is false and RemainState keeps Home
                // current.
                EngineLoop.Step(0.1f);
                Assert.Same(home, controller.CurrentState);

                Back.PressTime = Time.time;
                Back.ClickedOnce = true;
                EngineLoop.Step(0.1f);
                Assert.Same(grid, controller.CurrentState);

                // A press one second old is expected to fall outside the back window, so Grid
                // stays and the pending click is consumed.
                Back.PressTime = Time.time - 1f;
                Back.ClickedOnce = true;
                EngineLoop.Step(0.1f);
                Assert.Same(grid, controller.CurrentState);
                Assert.False(Back.ClickedOnce);

                // A fresh press takes Grid's transition to StackState, which should land back on
                // the Home pushed earlier.
                Back.PressTime = Time.time;
                Back.ClickedOnce = true;
                EngineLoop.Step(0.1f);
                Assert.Same(home, controller.CurrentState);
            }
            finally
            {
                // Destroyed even when an assertion fails, so the controller does not stay in the
                // scene for other tests.
                Object.DestroyImmediate(go);
            }
        }
    }
}
