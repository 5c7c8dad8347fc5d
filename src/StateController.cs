/*
 * Drives the state machine. Update runs the current state's checks every frame, and
 * TransitionToState swaps states while keeping a stack for returning. RemainState and StackState
 * act as markers: RemainState means stay, and StackState means pop the saved state.
 */
using System.Collections.Generic;
using Quabevia;
using UnityEngine;

public abstract class StateController : MonoBehaviour {
	[HideInInspector]
	public State PreviousState;
	public State CurrentState;
	public State RemainState;
	public State StackState;

	private readonly Stack<State> _stack = new Stack<State>();

	public bool Locked { get; private set; }

	private void Awake () {
		// Subclasses fill their references here, before any Update runs.
		FillReferences();
	}

	protected virtual void FillReferences() {
		
	}

	public void PushToStack(State state)
	{
		_stack.Push(state);
	}

	private void Update () {
		CurrentState.UpdateState (this);
	}

	public void TransitionToState (State state) {
		if (state == RemainState) {
			return;
		}

		// If the state being left is the one on top of the stack, its entry is dropped so it isn't
		// returned to again.
		if (_stack.Count > 0 && CurrentState == _stack.Peek())
		{
			_stack.Pop();
		}

		PreviousState = CurrentState;

		// For StackState the stack must not be empty, since Stack.Pop throws
		// InvalidOperationException when it is. Example: A pushes itself on leaving for B, and B
		// then targeting StackState pops A back.
		CurrentState = state == StackState ? _stack.Pop() : state;
		
		CurrentState.OnStateStart ();
	}

	public void Lock() {
		Locked = true;
	}

	public void Unlock() {
		Locked = false;
	}
}
