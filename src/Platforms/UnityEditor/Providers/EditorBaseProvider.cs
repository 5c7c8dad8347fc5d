/*
 * Base for editor-side providers that turn a list of paths into content synchronously. Init
 * resolves the data path through GetDataPath and creates ElementsList, so it must run before
 * RequestAllMetadata. RequestAllMetadata asks GetPathList for paths, passes each with its index
 * and last path segment to Parse, then wraps the results and raises OnMetadataLoaded. FindIndex
 * and Destroy work on the same ElementsList.
 */
using System.Collections.Generic;
using System.IO;
using Models.Content.File.TexturedFile.Media.Image;
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using Content = Solutions.ContentManaging.Models.Content;
using File = Solutions.ContentManaging.Models.File;

namespace Platforms.UnityEditor.Providers
{
    public abstract class EditorBaseProvider : BaseProvider
    {
        private string _filesDataPath;
        private readonly Content _content;
        protected List<Content> ElementsList;

        protected EditorBaseProvider(Content content)
        {
            _content = content;
        }

        public override void Init()
        {
            base.Init();
            _filesDataPath = GetDataPath(_content);
            ElementsList = new List<Content>();
        }

        protected abstract string GetDataPath(Content content);

        public override void RequestAllMetadata(IProviderService providerService)
        {
            mProviderService = providerService;
            // Entries are appended to ElementsList without clearing it, so a second call adds a
            // further copy of every element.
            IList<string> list = GetPathList(_filesDataPath);
            for (int index = 0; index < list.Count; index++)
            {
                if (list[index].Contains(Path.DirectorySeparatorChar.ToString()))
                {
                    string[] splittedPath = list[index].Split(Path.DirectorySeparatorChar);
                    // The name is the last segment after the platform separator, e.g.
                    // "Album/Summer" with '/' gives "Summer"; paths without a separator get a null
                    // name.
                    string name = splittedPath[splittedPath.Length - 1];
                    ElementsList.Add(Parse(index, list[index], name));
                }
                else
                {
                    ElementsList.Add(Parse(index, list[index], null));
                }
            }
            mContentList = new GenericContentList(ElementsList);
            mProviderService.OnMetadataLoaded();
        }

        protected abstract Content Parse(int index, string path, string name);

        protected abstract IList<string> GetPathList(string filesDataPath);

        public IPlatformContentList GetContentList()
        {
            return mContentList;
        }

        public void TrackProviderChanges()
        {
        }

        public abstract override ProviderType GetProviderType();

        #region IDynamicContentProvider implementation

        public void Destroy()
        {
            // ElementsList is null until Init runs, so this guard lets Destroy be called on a
            // provider that was never initialised.
            if(ElementsList != null)
            { 
                this.ElementsList.Clear();
            }
        }

        public void LoadAdditionalMetadata(int index)
        {
            mProviderService.OnAdditionalMetadataLoaded(index);
        }

        public void FindIndex(File content, string callback)
        {
            int count = ElementsList.Count;
            for (int i = 0; i < count; i++)
            {
                var element = ElementsList[i] as File;
                if (element != null)
                {
                    // Matches when the element's Data is a substring of the requested Data; the
                    // first match wins and nothing is reported when none matches. Elements that
                    // are not File still count toward i.
                    if (content.Data.Contains(element.Data))
                    {
                        mProviderService.OnIndexFound(i);
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
