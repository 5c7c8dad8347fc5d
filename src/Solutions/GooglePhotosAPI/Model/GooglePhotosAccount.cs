/*
 * A File subclass that adds only a settable Email string.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.GooglePhotosAPI.Model {
    public class GooglePhotosAccount : File {
        public string Email { get; set; }
    }
}
