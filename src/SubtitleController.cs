/*
 * Merges per-language subtitle lines into one texture-backed display and passes the texture, style
 * and list work to a platform controller that is created on first use. SetSubtitle rebuilds the
 * language list with a blank text per language, and asks the platform to switch only when the
 * language array differs from the previous one. Incoming "language|text" messages fill one slot
 * each. The non-empty slots are joined and drawn to the texture, and the show delegate is told
 * whether anything is visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SubtitleController : MonoBehaviour, ISubtitleController
{
    private ISubtitleController platformSubtitleController;
    private ISubtitleController PlatformSubtitleController
    {
        get
        {
            if (platformSubtitleController == null)
            {
                // The platform controller is built on first access and receives this GameObject's
                // name.
                platformSubtitleController = new AndroidSubtitleController(this.gameObject.name);
            }

            return this.platformSubtitleController;
        }
    }

    private UnityAction<bool> showSubtitleAction;
    /// <summary>
    /// Parallel lists: the text at each index belongs to the language at the same index.
    /// </summary>
    private List<string> selectedLanguages = new List<string>();
    private List<string> subtitleTexts = new List<string>();

    public void SetSubtitleShowDelegate(UnityAction<bool> showSubtitleAction)
    {
        this.showSubtitleAction = showSubtitleAction;
    }

    public Texture CreateSubtitleTexture(Vector2 size)
    {
        return PlatformSubtitleController.CreateSubtitleTexture(size);
    }

    public void RefreshSubtitleList(string path)
    {
        PlatformSubtitleController.RefreshSubtitleList(path);
    }

    public void ReleaseSubtitleTexture()
    {
        PlatformSubtitleController.ReleaseSubtitleTexture();
    }

    public void SetSubtitle(string subtitlePath, string[] languages)
    {
        // The comparison runs before the lists are cleared, because it reads the old languages
        // from them.
        var changed = IsChanged(selectedLanguages.ToArray(), languages);
        selectedLanguages.Clear();
        subtitleTexts.Clear();
        if (languages != null)
            foreach (var language in languages)
            {
                selectedLanguages.Add(language);
                subtitleTexts.Add(string.Empty);
            }

        if (changed)
        {
            PlatformSubtitleController.SetSubtitle(subtitlePath, languages);
        }
        if (string.IsNullOrEmpty(subtitlePath))
        {
            showSubtitleAction.Invoke(false);
        }
    }

    private bool IsChanged(string[] prev, string[] current)
    {
        // A null current array counts as changed, so the platform still receives the cleared
        // selection.
        if (prev == null && current != null || prev != null && current == null || prev.Length != current.Length)
            return true;

        for (int i = 0; i < current.Length; i++)
        {
            if (!string.Equals(prev[i], current[i]))
                return true;
        }
        return false;
    }

    public void SetSubtitleStyle(int style)
    {
        PlatformSubtitleController.SetSubtitleStyle(style);
    }

    public void SetSubtitleToTexture(string text)
    {
        PlatformSubtitleController.SetSubtitleToTexture(text);
    }

    public void OnSubtitleUpdated_VideoService(string msg)
    {
        // For example, "en|Hello" gives language "en" and text "Hello"; only the first two pieces
        // are read.
        string[] texts = msg.Split('|');
        string language = texts[0];
        string subtitle = texts[1];

        // A language that was not selected gets a new slot here, so its text is still shown.
        if (!selectedLanguages.Contains(language))
        {
            selectedLanguages.Add(language);
            subtitleTexts.Add(string.Empty);
        }

        subtitleTexts[selectedLanguages.IndexOf(language)] = subtitle;
        string allSubtitle = BuildSubtitle();
        SetSubtitleToTexture(allSubtitle);

        if (showSubtitleAction != null)
            showSubtitleAction.Invoke(allSubtitle != string.Empty);
    }

    public void Reset()
    {
        selectedLanguages.Clear();
        subtitleTexts.Clear();
        if (showSubtitleAction != null)
            showSubtitleAction.Invoke(false);
    }

    /// <summary>
    /// Joins the non-empty texts with blank lines, and empty slots are skipped: ["Hi","","Yo"]
    /// builds "Hi\n\nYo\n\n" and the trailing separator is cut, giving "Hi\n\nYo".
    /// </summary>
    private string BuildSubtitle()
    {
        string result = string.Empty;
        string newLine = "\n\n";
        foreach (var text in subtitleTexts)
        {
            if (!string.IsNullOrEmpty(text))
            {
                result += text + newLine;
            }
        }

        if (result != string.Empty)
        {
            result = result.Remove(result.Length - newLine.Length, newLine.Length);
        }

        return result;
    }

    public void OnSubtitleError_VideoService(string msg)
    {
    }

    public void SetActive(bool enabled)
    {
        this.gameObject.SetActive(enabled);
    }
}
