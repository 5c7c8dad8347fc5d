/*
 * A View subclass that adds no members of its own.
 */
using Solutions.InspectorPopulable;
using UnityEngine;
using UnityEngine.Serialization;

public class MainListView : View
{
}
