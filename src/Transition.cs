/*
 * Serialized transition entry: its decisions are ORed, and the target state and actions used for
 * each outcome are stored on it.
 */
using System;
using Quabevia;
using UnityEngine;

[Serializable]
public class Transition {
	public string Name;
	public Decision[] Decision;
	public State TrueState;
	public Quabevia.Action[] TrueActions;
	public State FalseState;
	public Quabevia.Action[] FalseActions;
}
