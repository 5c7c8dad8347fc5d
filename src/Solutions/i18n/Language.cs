/*
 * A StringList asset of translated texts, plus serialized language name and code fields.
 */
using UnityEngine;

namespace Solutions.i18n

{
    [CreateAssetMenu(fileName = "Language", menuName = "I18N/Language", order = 1)]
    public class Language : StringList
    {
        public Language()
        {
        }

        [SerializeField]
        private string language;

        [SerializeField]
        private string languageCode;
    }
}
