/*
 * Reads an optional line-based config file once, the first time the class is used. The static
 * constructor fills Keys with prefix handlers and then parses the file if it exists. Each
 * recognised line either updates a pending media setting or adds an entry to the media or
 * disabled-tab lists. Media entries copy the width, height, mime type and view mode that are
 * current when their line is read, so those settings must come before the media line they apply
 * to. Other code reads the results through GetMedias, GetTabsToDisable, MaxTextureDimension and
 * VideoFolderName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Cfg
{
    private const string FileName = "cfg.txt";
    private static readonly List<string> DisableTabs;
    private static readonly List<Media> Medias;

    private static string _videoFolderName;
    private static string _mimeType;
    private static string _viewMode;
    private static int _maxTextureSize;
    private static int _mediaWidth;
    private static int _mediaHeight;
    private static readonly KeyVariable[] Keys;

    /// <summary>
    /// Defaults are set first, so a missing file or an absent key leaves 1280x720, "Normal2D", and
    /// -1 for "no texture override".
    /// </summary>
    static Cfg()
    {
        DisableTabs = new List<string>();
        Medias = new List<Media>();
        _viewMode = "Normal2D";
        _maxTextureSize = -1;
        _mediaWidth = 1280;
        _mediaHeight = 720;
        Keys = new[]
        {
            new KeyVariable
            (
                key: "media.url:",
                type: typeof(string),
                setter: o =>
                {
                    // Takes a snapshot of the current settings. For example, "media.width: 1920"
                    // followed by "media.url: x" gives width 1920. In the reverse order, x keeps
                    // width 1280.
                    Medias.Add(new Media((string)o, _mimeType, false, _mediaWidth, _mediaHeight, _viewMode));
                }
            ),
            new KeyVariable
            (
                key: "media.path:",
                type: typeof(string),
                setter: o =>
                {
                    // Same as media.url, except the entry is marked local (IsLocal true).
                    Medias.Add(new Media((string)o, _mimeType, true, _mediaWidth, _mediaHeight, _viewMode));
                }
            ),

            new KeyVariable
            (
                key: "media.width:",
                type: typeof(int),
                setter: o => { _mediaWidth = (int) o; }
            ),

            new KeyVariable
            (
                key: "media.height:",
                type: typeof(int),
                setter: o => { _mediaHeight = (int) o; }
            ),

            new KeyVariable
            (
                key: "media.mimeType:",
                type: typeof(string),
                setter: o => { _mimeType = (string) o; }
            ),
            new KeyVariable
            (
                key: "media.viewMode:",
                type: typeof(string),
                setter: o => { _viewMode = (string) o; }
            ),

            new KeyVariable
            (
                key: "disableTab:",
                type: typeof(string),
                setter: o => { DisableTabs.Add(((string) o).ToLower()); }
            ),

            new KeyVariable
            (
                key: "maxTextureSize:",
                type: typeof(int),
                setter: o => { _maxTextureSize = (int) o; }
            ),

            new KeyVariable
            (
                key: "folderName:",
                type: typeof(string),
                setter: o => { _videoFolderName = (string) o; }
            )
        };

        // The file is read only if it exists. With no file, every list stays empty and every value
        // keeps its default.
        var path = Path.Combine(RootPath, FileName);
        if (File.Exists(path))
        {
            ReadTestFile(path);
        }
    }

    /// <summary>
    /// A fixed device storage root; the config file name is appended to it.
    /// </summary>
    private static string RootPath
    {
        get
        {
            return "/storage/emulated/0/";
        }
    }

    private static void ReadTestFile(string path)
    {
        Debug.Log("Reading Cfg...");
        // Disposing the StreamReader also closes this FileStream.
        var fs = new FileStream(path, FileMode.Open, FileAccess.Read);
        using (var streamReader = new StreamReader(fs, Encoding.UTF8))
        {
            string text;
            while ((text = streamReader.ReadLine()) != null)
            {
                // Lines starting with // and empty lines are skipped.
                if (text.StartsWith("//") || string.IsNullOrEmpty(text))
                {
                    continue;
                }
                // Every key is tested against each line by prefix. Each key includes its trailing
                // colon, so "media.url:" does not match "media.width:".
                foreach (var kv in Keys)
                {
                    if (text.StartsWith(kv.Key))
                    {
                        // Everything after the key is trimmed, so "maxTextureSize:  2048 " yields
                        // "2048".
                        var info = text.Substring(kv.Key.Length).Trim();
                        if (kv.Type == typeof(string))
                        {
                            kv.Set(info);
                        }
                        else if (kv.Type == typeof(int))
                        {
                            // A value that is not a number makes Convert throw. Thrown from inside
                            // the static constructor, this surfaces as a
                            // TypeInitializationException on first use of Cfg.
                            kv.Set(Convert.ToInt32(info));
                        }
                        else if (kv.Type == typeof(float))
                        {
                            kv.Set(Convert.ToSingle(info));
                        }
                        else if (kv.Type == typeof(bool))
                        {
                            kv.Set(Convert.ToBoolean(info));
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// -1 means the file gave no override. With no key, passing 4096 returns 4096; with
    /// "maxTextureSize: 2048", it returns 2048.
    /// </summary>
    public static int MaxTextureDimension(int currentMaxSize)
    {
        return _maxTextureSize != -1 ? _maxTextureSize : currentMaxSize;
    }

    public static string VideoFolderName
    {
        get { return _videoFolderName; }
    }

    /// <summary>
    /// Links a line prefix to its expected value type and to the setter that stores the converted
    /// value.
    /// </summary>
    private class KeyVariable
    {
        public string Key;
        public Type Type;
        public Action<object> Set { get; private set; }

		public KeyVariable(string key, Type type, Action<object> setter)
		{
            Key = key;
            Set = setter;
            Type = type;
		}

	}

	/// <summary>
	/// One media entry from the config, with the settings that were in effect when its line was
	/// read.
	/// </summary>
	public class Media
	{
		public string Data;
		public string MimeType;
		public bool IsLocal;
		public int Width;
		public int Height;
        public string ViewMode;

        public Media(string data, string mimeType, bool isLocal, int width, int height, string viewMode)
		{
			Data = data;
			MimeType = mimeType;
			IsLocal = isLocal;
			Width = width;
			Height = height;
            ViewMode = viewMode;
		}
	}


	/// <summary>
	/// Returns the internal list itself, so changes made by callers are seen by every later caller.
	/// </summary>
	public static List<Media> GetMedias()
	{
        return Medias;
	}

    /// <summary>
    /// Tab names are stored lower-cased, so callers should compare against lower-case names.
    /// </summary>
    public static List<string> GetTabsToDisable()
    {
        return DisableTabs;
    }
}
