/*
 * Header widgets assigned in the Inspector: the account and reload buttons and the email label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Grid.Controllers
{
    public class CloudHeaderView : View
    {
        [SerializeField]
        public CustomButton AccountButton;

        [SerializeField]
        public CustomButton ReloadButton;

        [SerializeField]
        public Text AccountEmail;
    }
}
