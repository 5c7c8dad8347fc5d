/*
 * Builds the Google Photos side list: one entry per stored account, labelled email/name, then a
 * placeholder for adding an account when cloud data is on. The entries are wrapped in a
 * GenericContentList before the service is told the metadata is loaded.
 */
using System.Collections.Generic;
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;

namespace Solutions.GooglePhotosAPI.Model
{
    public class GoogleAccountListProvider : BaseProvider
    {
        private readonly bool _hasCloudData;

        public GoogleAccountListProvider(bool hasCloudData)
        {
            _hasCloudData = hasCloudData;
        }
        
        public override void RequestAllMetadata(IProviderService providerService)
        {
            mProviderService = providerService;
            var files = new List<Content>();
            var accounts = AccountManager.GetAll();

            // When accounts is null, the list holds only the placeholder, or nothing at all
            // without cloud data.
            if(accounts != null)
            {
                foreach(var account in accounts)
                {
                    files.Add(new GooglePhotosAccount
                    {
                        DisplayName = account.GetEmail() + "/" + account.GetName()
                    });
                }
            }

            // For example, two accounts with cloud data on give three entries, with the
            // placeholder last at index 2. Base FindIndex then finds entries by these display
            // names.
            if(_hasCloudData)
            {
                var googlePhotosAccount = new GooglePhotosAccount();
                googlePhotosAccount.DisplayName = "Adding a new account ...";
                files.Add(googlePhotosAccount);
            }

            mContentList = new GenericContentList(files);
            mProviderService.OnMetadataLoaded();
        }

        /// <summary>
        /// Hides the base GetContentList rather than overriding it, and returns the same field.
        /// </summary>
        public IPlatformContentList GetContentList()
        {
            return mContentList;
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.GooglePhotosSideList;
        }
    }
}
