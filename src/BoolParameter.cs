using System;
using UnityEngine;

/// <summary>
/// Class used in library animator. 
/// </summary>
[Serializable]
public class BoolParameter
{
	/// <summary>
	/// Serializable so lists of these are edited and saved in the inspector.
	/// </summary>
	public string name;
	public bool value;
}
