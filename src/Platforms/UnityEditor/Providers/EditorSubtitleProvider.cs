/*
 * Produces a fixed subtitle list for the editor without touching the file system. The path list
 * has twelve entries, and each one parses into a Subtitle with the same display name and data.
 * There is no data path, because GetDataPath returns null.
 */
using System.Collections.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.UnityEditor.Providers
{
    public class EditorSubtitleProvider : EditorBaseProvider
    {
        public EditorSubtitleProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // Returns null; GetPathList ignores its argument, so no folder is needed.
            return null;
        }

        protected override Content Parse(int index, string path, string name)
        {
            // The index, path and name are all ignored, so every entry, including the one for the
            // empty string, is an identical Subtitle.
            var subtitle = new Subtitle
            {
                DisplayName = "My EditorSubtitle",
                Data = "subtitle path"
            };

            return subtitle;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            var list = new List<string>();
            
            
            // An empty string comes first, followed by eleven identical "subtitle_path" strings,
            // for twelve entries in all.
            list.Add(string.Empty);
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            list.Add("subtitle_path");
            
            
            return list;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Subtitle;
        }
    }
}
