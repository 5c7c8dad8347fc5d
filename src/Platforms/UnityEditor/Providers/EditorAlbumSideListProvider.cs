using System;
using System.Collections.Generic;
using System.IO;
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using VRGallery;
using Content = Solutions.ContentManaging.Models.Content;

namespace Platforms.UnityEditor.Providers
{
    public class EditorAlbumSideListProvider : EditorBaseProvider
    {
        public EditorAlbumSideListProvider(Content content) : base(content)
        {
        }

        protected override string GetDataPath(Content content)
        {
#if UNITY_EDITOR
            return UnityEngine.Application.dataPath + "/../../VRGallery_Desktop/Album";
#else
	        string[] paths = { Environment.CurrentDirectory };
	        return Path.Combine(paths) + "/Assets";
#endif
        }

        protected override IList<string> GetPathList(string filesDataPath)
        {
            return Directory.GetDirectories(filesDataPath);
        }

        protected override Content Parse(int index, string path, string name)
        {
            var folder = new Folder();
            folder.Data = path;
            folder.BucketId = index;
            folder.DisplayName = name;
            folder.ItemCount = Directory.GetFiles(path, "*.jpg").Length;
            return folder;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumSideList;
        }
    }
}
