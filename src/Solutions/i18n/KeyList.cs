/*
 * A StringList asset of translation keys, created from the I18N menu.
 */
using UnityEngine;

namespace Solutions.i18n

{
    [CreateAssetMenu(fileName = "Language", menuName = "I18N/Key List", order = 1)]
    public class KeyList : StringList
    {
     
    }
}
