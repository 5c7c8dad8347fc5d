/*
 * Wraps a serialized list of strings in a ScriptableObject, offering lookup by index or by value,
 * appending and resizing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solutions.i18n

{
    public class StringList : ScriptableObject
    {
        [SerializeField]
        private List<string> strings = new List<string>();

        public StringList() {
            if (strings == null)

            {
                strings = new List<string>();
            }
        }

        public List<string> Strings
        {
            get { return strings; }
        }

        public int Size
        {
            get { return strings.Count; }
            // A negative value makes RemoveRange throw.
            set
            {
                // A smaller size drops the last strings; a larger one adds empty (null) entries.
                if (value < strings.Count) strings.RemoveRange(value, strings.Count - value);
                else strings.AddRange(new string[value - strings.Count]);
            }
        }

        /// <summary>
        /// Returns the first position whose string equals key by value, or -1 if absent; Translator
        /// relies on -1 to detect new keys.
        /// </summary>
        public int IndexForString(string key)

        {
            return strings.IndexOf(key);
        }

        /// <summary>
        /// Read-only; an index outside 0 to Size-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public string this[int index]

        {
            get { return strings[index]; }
        }

        public void AddString(string key)

        {
            strings.Add(key);
        }
    }
}
