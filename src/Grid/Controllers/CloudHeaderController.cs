/*
 * Drives the cloud tab header. The account button raises Cloud.AccountButtonClicked and the reload
 * button raises GridList.ReloadContent, both as static flags. SetEmailText fills in and shows the
 * account email, and EnableAccountButton shows or hides the account button, reload button and
 * email together.
 */
using UnityEngine;
using Solutions.Platforms;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Grid.Controllers
{
    public class CloudHeaderController : ViewController
    {     
        [SerializeField]
        private CloudHeaderView tabView;
        
        private void Start()
        {
            tabView.AccountButton.onClick.AddListener(new UnityAction(AccountButtonClicked));
            tabView.ReloadButton.onClick.AddListener(() => { GridList.ReloadContent = true; });         
        }

        public void SetEmailText(string email)
        {
            tabView.AccountEmail.text = email;
            tabView.AccountEmail.gameObject.SetActive(true);
        }

        public void EnableAccountButton(bool isEnable)
        {
            tabView.AccountButton.gameObject.SetActive(isEnable);
            tabView.ReloadButton.gameObject.SetActive(isEnable);
            tabView.AccountEmail.gameObject.SetActive(isEnable);
        }

        private void AccountButtonClicked()
        {
            Cloud.AccountButtonClicked = true;
        }

        protected override View GetView()
        {
            return tabView;
        }
    }
}
