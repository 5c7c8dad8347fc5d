/*
 * Supplies a fixed set of placeholder languages for the editor without reading any files, building
 * one LangSubtitle for each entry GetPathList returns.
 */
using System.Collections.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;
 
namespace Platforms.UnityEditor.Providers
{
    public class EditorLanguageProvider : EditorBaseProvider
    {
        public EditorLanguageProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
            // No path is needed because GetPathList ignores it.
            return null;
        }

        protected override Content Parse(int index, string path, string name)
        {
            var language = new LangSubtitle();
            language.Index = index;
            // Labels come from the index alone, e.g. index 3 gives "Language 3".
            language.DisplayName = "Language " + index;
            return language;
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            // The fourteen identical entries contain no directory separator, so each reaches Parse
            // with a null name and the list holds "Language 0" through "Language 13".
            List<string> list = new List<string>();
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");
            list.Add("editor language");

            return list;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Language;
        }
    }
}
