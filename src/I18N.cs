using Solutions.InspectorPopulable.InspectorDrawer;
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for encapsulating the platform's localized strings
/// </summary>
public static class I18N
{
	/// <summary>
	/// Gets a string from String Data Class
	/// </summary>
	public static string Get (string key)
	{
        // All lookups go through PlatformService, which decides what a missing key returns.
        return PlatformService.GetString(key);
    }
    /// <summary>
    /// Gets a pluralized string
    /// </summary>
    public static string Get(string key, int quantity)
    {
        // quantity selects the plural form of the string.
        return PlatformService.GetString(key, quantity);
    }
}

/// <summary>
/// Monobehaviour to use on editor for translating texts with I18N
/// </summary>
[RequireComponent (typeof (Text))]
public class TextTranslate : MonoBehaviour
{
	[SerializeField]
	private string resourceKey;
    public string ResourceKey {
        get { return resourceKey; }
        set { resourceKey = value; }
    }

    [SerializeField]
	private Text text;

	private void OnValidate ()
	{
		// Editor-time only. The reference is filled only when empty, so a manual assignment is
		// kept.
		if (text == null)
        { 				
			text = InspectorUtils.GetFirstComponentInHierarchy<Text> (gameObject);
		}
	}

	private void Start ()
	{
		// Translated once at Start, so setting ResourceKey later does not update the text.
		text.text = I18N.Get (resourceKey);
	}
}
