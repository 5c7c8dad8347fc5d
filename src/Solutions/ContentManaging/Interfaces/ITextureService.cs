/*
 * Single callback for texture results: which requester, which index, and whether loading
 * succeeded.
 */
namespace Solutions.ContentManaging.Interfaces
{
    public interface ITextureService
    {
        void OnTextureLoaded(string requesterId, int index, bool success);
    }
}
