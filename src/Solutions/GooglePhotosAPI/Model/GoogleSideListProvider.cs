/*
 * Builds the fixed side list for the Google Photos browser as an in-memory content list, then
 * tells the provider service it is ready. RequestAllMetadata adds entries in this order: an album
 * named after the configured video folder, if one is set; an add-account entry; one entry per
 * stored account; and a placeholder account when cloud data was flagged at construction.
 * GetContentList, LoadAdditionalMetadata and GetFileIndexByDisplayName read what
 * RequestAllMetadata stored, so it must run first.
 */
using Platforms.Generic;
using Solutions.ContentManaging;
using Solutions.ContentManaging.ContentList;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Solutions.GooglePhotosAPI.Model {

  public class GoogleSideListProvider : BaseProvider {

    private GenericContentList _contentList;
    private IProviderService _providerService;
    private readonly bool _hasCloudData;

    public GoogleSideListProvider(bool hasCloudData) {
      _hasCloudData = hasCloudData;
    }

    public void Init() {
    }

    public override void RequestAllMetadata(IProviderService providerService) {
      _providerService = providerService;

      AddAccount addAccount = new AddAccount { DisplayName = "Add New Account" };
      List<Content> contents = new List<Content>();
      // With VideoFolderName empty the album is left out, and the add-account entry moves to index
      // 0.
      if (!string.IsNullOrEmpty(Cfg.VideoFolderName)) {
        MockedAlbum album = new MockedAlbum { DisplayName = Cfg.VideoFolderName };
        contents.Add(album);
      }
      contents.Add(addAccount);

      List<Account> accounts = AccountManager.GetAll();
      // A null account list adds no entries instead of failing.
      if (accounts != null) {
        contents.AddRange(accounts.Select(account => new GooglePhotosAccount {
          DisplayName = account.GetEmail()
        }));
      }

      // This placeholder goes last, after any stored accounts.
      if (_hasCloudData) {
        GooglePhotosAccount account = new GooglePhotosAccount { DisplayName = "Adding a new account ..." };
        contents.Add(account);
      }

      _contentList = new GenericContentList(contents);
      // The service is notified only after _contentList is assigned, so its callback sees the new
      // list.
      _providerService.OnMetadataLoaded();
    }

    public IPlatformContentList GetContentList() {
      return _contentList;
    }

    public void TrackProviderChanges() {
    }

    public void Destroy() {
    }

    public override ProviderType GetProviderType() {
      return ProviderType.GooglePhotosSideList;
    }

    /// <summary>
    /// Nothing is loaded here; the request is answered at once. It throws if RequestAllMetadata has
    /// not yet set _providerService.
    /// </summary>
    public void LoadAdditionalMetadata(int index) {
      _providerService.OnAdditionalMetadataLoaded(index);
    }

    public void FindIndex(File content, string callback) {}

    public int GetFileIndexByDisplayName(string displayName) {
      return _contentList.GetIndexByDisplayName(displayName);
    }
  }
}
