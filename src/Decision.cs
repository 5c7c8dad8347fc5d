/*
 * Condition evaluated by a state's transitions. OnStateStart is a no-op hook run when the owning
 * state becomes current.
 */
using UnityEngine;

public abstract class Decision : ScriptableObject {
	public abstract bool Decide (StateController controller);

	public virtual void OnStateStart() {
	}
}
