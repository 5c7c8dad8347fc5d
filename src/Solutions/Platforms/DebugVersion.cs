/*
 * Shows the contents of the "version" text resource in debug builds or when the platform reports
 * debug mode, and deactivates its object otherwise; in the editor it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solutions.Platforms
{
    public class DebugVersion : MonoBehaviour
    {
        [SerializeField] private Text _txt;

        void Start()
        {
            if (Application.isEditor)
                return;
            
            if(Debug.isDebugBuild || PlatformService.IsDebugMode)
            {
                var asset = Resources.Load<TextAsset>("version");
                _txt.text = asset != null ? asset.text : string.Empty;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
