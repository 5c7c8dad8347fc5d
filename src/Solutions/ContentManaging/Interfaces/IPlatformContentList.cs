/*
 * Index-based Content store with Load, Unload and Get per index, two separate counts, and
 * AddCorruptedInfo to flag an index with whether its texture succeeded.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.ContentManaging.Interfaces
{
    public interface IPlatformContentList
    {
        Content Load(int index);

        void Unload(int index);

        Content Get(int index);

        int GetSize();

        int GetContentSize();

        void Destroy();

        void AddCorruptedInfo(int index, bool textureSucceed);
    }
}
