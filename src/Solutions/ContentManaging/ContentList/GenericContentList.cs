/*
 * Serves a caller-supplied list of Content items by position through IPlatformContentList. Get
 * goes through Load, which stamps each item with its current position before returning it. Lookups
 * by display name or cloud id return a position or -1.
 */
using System.Collections.Generic;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.Interfaces;

namespace Solutions.ContentManaging.ContentList
{
    public class GenericContentList : IPlatformContentList
    {
        /// <summary>
        /// Holds the caller's own list instance, not a copy, so Destroy's Clear empties the
        /// caller's list too.
        /// </summary>
        List<Content>_contentList;

        public GenericContentList(List<Content> contentList)  
        {
             _contentList = contentList;

        }
        public Content Load(int index)
        {
            // Rewriting Index on every read keeps it matching the slot even if the list was
            // reordered.
            _contentList[index].Index  = index;
            return _contentList[index];
        }
        public void Unload(int index)
        {
            // The list holds the only copy of each item, so the item stays in its slot (every other
            // item keeps its position and a later Load finds it again); only its native object goes.
            _contentList[index].Destroy();
        }
        public Content Get(int index)
        {
            return Load(index);
        }
        public void AddCorruptedInfo(int index, bool textureSucceed)
        {
            // Items that are not File are silently left unchanged; a successful texture clears the
            // corrupted mark.
            File file = _contentList[index] as File  ;
            if(file != null)
            {
                file.IsCorrupted = !textureSucceed;
            }
        }
        public int GetSize()
        {
            return _contentList.Count;
        }
        public int GetContentSize()
        {
            return _contentList.Count;
        }
        public void Destroy()
        {
            _contentList.Clear();
            _contentList = null;
        }
        public int GetIndexByDisplayName(string displayName)
        {
            // Find returns the first match, so names at positions 1 and 3 give 1.
            Content content = _contentList.Find(c => c.DisplayName == displayName);

            if (content == null)
            {
                return -1;
            };

            return _contentList.IndexOf(content);
        }
        public int GetIndexById(string CloudId)
        {
            // Non-File items never match.
            Content content = _contentList.Find(c => c is File file && file.CloudId.Equals(CloudId));
            if (content == null)
            {
                return -1;
            };

            return _contentList.IndexOf(content);
        } 
    }
}
