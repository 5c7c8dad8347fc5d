/*
 * Adds a scroll callback name and a getter for scroll areas as Content items to the Android
 * provider contract.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.ContentManaging.Interfaces
{
    public interface IAndroidScrollInfoProvider : IAndroidProvider
    {
        void SetScrollCallback(string scrollCallback);

        Content[] GetScrollAreaList();
    }
}
