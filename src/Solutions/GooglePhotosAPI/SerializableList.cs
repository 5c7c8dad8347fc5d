/*
 * Adds no members to List<T>; only the Serializable attribute sets it apart.
 */
using System;
using System.Collections.Generic;

namespace Solutions.GooglePhotosAPI {
    [Serializable]
    public class SerializableList<T> : List<T> {
    }
}
