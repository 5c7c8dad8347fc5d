// Stand-in for the Unity engine's TextAsset (UnityEngine.CoreModule): a text or binary file asset.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        private string _text;

        public TextAsset() : this("") { }

        /// <summary>A text asset holding this text.</summary>
        public TextAsset(string text)
        {
            _text = text ?? "";
            _bytes = Encoding.UTF8.GetBytes(_text);
        }

        /// <summary>An asset holding raw bytes (a .bytes file); text is their UTF-8 reading.</summary>
        public TextAsset(byte[] bytes)
        {
            _bytes = bytes != null ? (byte[])bytes.Clone() : new byte[0];
        }

        public string text
        {
            get
            {
                if (_text == null)
                {
                    int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                    _text = Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
                }
                return _text;
            }
        }

        public byte[] bytes { get { return (byte[])_bytes.Clone(); } }

        public long dataSize { get { return _bytes.Length; } }

        public override string ToString() { return text; }
    }
}
