/*
 * Step run by a state transition when its outcome, true or false, is taken.
 */
using UnityEngine;

namespace Quabevia {
	public abstract class Action : ScriptableObject {
		public abstract void Act (StateController controller);
	}
}
