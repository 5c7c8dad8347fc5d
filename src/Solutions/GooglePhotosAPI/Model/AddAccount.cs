/*
 * A File subclass whose only member is an empty constructor.
 */
using Solutions.ContentManaging.Models;

namespace Solutions.GooglePhotosAPI.Model {
    public class AddAccount : File{
        public AddAccount() {
        }
    }
}
