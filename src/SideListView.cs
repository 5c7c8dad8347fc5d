/*
 * A View subclass that adds no members of its own to View.
 */
using UnityEngine;
using Solutions.Platforms;

public class SideListView : View
{

}
