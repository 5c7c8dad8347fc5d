/*
 * A File subclass with no members of its own; it differs only by its type.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.GooglePhotosAPI.Model {
    public class MockedAlbum :File{
        
    }
}
