/*
 * Declares three read-only properties: a Vector2 thumbnail size, one index, and a list of ints to
 * skip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Platforms.Generic
{
    public interface IBigThumbnailProvider
    {
        Vector2 ThumbnailSize { get; }
        int BigThumbnailIndex { get; }
        List<int> ButtonsToSkip { get; }
    }
}
