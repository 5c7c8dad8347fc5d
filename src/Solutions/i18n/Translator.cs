/*
 * Translates a key by finding its position in the TranslationList key asset and reading the same
 * position in the Language asset, so both lists must stay index-aligned. Unknown keys are appended
 * to both, which keeps that alignment.
 */
using System.Linq;
using UnityEngine;

namespace Solutions.i18n

{
    public static class Translator
    {
        private static readonly StringList translationList;
        private static readonly Language currentLanguage;
        private static int indexKey;
        private static string value;

        static Translator()
        {
            translationList = Resources.Load<KeyList>("TranslationList");
            currentLanguage = Resources.Load<Language>("Language");
        }

        public static string GetString(string key)

        {
            indexKey = translationList.IndexForString(key);
            if (indexKey != -1)

            {
                value = currentLanguage[indexKey];
            }
            else
            {
                translationList.AddString(key);
                currentLanguage.AddString(key);
                value = string.Empty;
            }

            // Missing or empty translations yield the key plus a colon, e.g. "Title" becomes
            // "Title:".
            return !string.IsNullOrEmpty(value) ? value : key + ":";
        }

        public static string[] GetKeys()

        {
            return translationList.Strings.ToArray();
        }
    }
}
