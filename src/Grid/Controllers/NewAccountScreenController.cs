/*
 * Shows the object with text formatted from keys that are resolved through
 * PlatformService.GetString, or hides it.
 */
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.UI;

namespace Grid.Controllers
{
    public class NewAccountScreenController : MonoBehaviour
    {
        [SerializeField] Text messageText;

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void ShowMessage(string message, params object[] extra)
        {
            // Each extra must be a string or the cast throws, and an array passed in directly is
            // overwritten in place.
            for (int i = 0; i < extra.Length; ++i)
                extra[i] = PlatformService.GetString((string)extra[i]);

            gameObject.SetActive(true);
            messageText.text = string.Format(PlatformService.GetString(message), extra);
        }
    }
}
