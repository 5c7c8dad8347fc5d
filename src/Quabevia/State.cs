/*
 * State asset that checks its transitions each frame. OnStateStart lets every decision of every
 * transition reset itself when the state becomes current.
 */
using UnityEngine;

namespace Quabevia {
	[CreateAssetMenu (menuName = "PluggableAI/State")]
	public class State : ScriptableObject {
		public Transition[] Transitions;

		public void OnStateStart() {
			for (int i = 0; i < Transitions.Length; i++) {
				for (int j = 0; j < Transitions[i].Decision.Length; j++) {
					Transitions[i].Decision[j].OnStateStart ();
				}
			}
		}

		public void UpdateState (StateController controller) {
			CheckTransitions (controller);
		}

		private static void DoActions (StateController controller, Action[] actions) {
			for (int i = 0; i < actions.Length; i++) {
				actions[i].Act (controller);
			}
		}

		/// <summary>
		/// Transitions are tried in order, and a transition's decisions are ORed. The first
		/// decision that passes while the controller is unlocked moves to TrueState, runs
		/// TrueActions and stops the scan. A transition with no passing decision, or an empty
		/// Decision array, moves to FalseState, runs FalseActions and lets the scan go on to the
		/// next transition.
		/// </summary>
		private void CheckTransitions (StateController controller) {
			for (int i = 0; i < Transitions.Length; i++) {
				bool decisionSucceeded = false;
				for (int j = 0; j < Transitions[i].Decision.Length; j++) {
					// Decide runs before the lock is checked, so one-shot click flags are consumed
					// even while locked.
					decisionSucceeded = Transitions[i].Decision[j].Decide (controller) && !controller.Locked;
					if (decisionSucceeded) {
						controller.TransitionToState (Transitions[i].TrueState);
						DoActions (controller, Transitions[i].TrueActions);
						return;
					}
				}
				if (!decisionSucceeded) {
					controller.TransitionToState (Transitions[i].FalseState);
					DoActions (controller, Transitions[i].FalseActions);
				}
			}
		}

	}
}
