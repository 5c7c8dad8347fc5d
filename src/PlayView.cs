/*
 * A View subclass that adds no members, so all its behaviour comes from View.
 */
using UnityEngine;
using Solutions.Platforms;

public class PlayView : View
{

}
