// Stands in for the image-filter manager the factory hands out: it remembers the filter applied to
// each media (put(fileId, filterId) / get(fileId), 0 = no filter) for the lifetime of the process,
// and names the filters it offers (Filters: their string resource names, in filter-id order). The
// filter's pixels are the GPU's part and are not drawn here. For tests: All.
using System.Collections.Generic;

namespace com.quavilor.androidvrframework.imagefilter.manager
{
    public class ImageFilterManager
    {
        public static readonly ImageFilterManager Shared = new ImageFilterManager();

        /// <summary>Filter id i is Filters[i]; 0 is the unfiltered picture.</summary>
        public static readonly string[] Filters =
        {
            "filter_original", "filter_grayscale", "filter_sepia", "filter_vintage",
            "filter_cool", "filter_warm", "filter_negative", "filter_vivid"
        };

        private readonly Dictionary<string, int> _byFile = new Dictionary<string, int>();

        public void put(string fileId, int filterId)
        {
            if (fileId == null) return;
            lock (_byFile)
            {
                if (filterId <= 0) _byFile.Remove(fileId);
                else _byFile[fileId] = filterId;
            }
        }

        public int get(string fileId)
        {
            if (fileId == null) return 0;
            lock (_byFile)
            {
                int id;
                return _byFile.TryGetValue(fileId, out id) ? id : 0;
            }
        }

        public IReadOnlyDictionary<string, int> All
        {
            get { lock (_byFile) return new Dictionary<string, int>(_byFile); }
        }
    }
}
