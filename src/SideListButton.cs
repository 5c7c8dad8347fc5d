/*
 * Shows one entry of the side list as a titled button, with the selected entry made
 * non-interactive. The selection is held in static properties shared by all side buttons: accounts
 * are matched by display name and every other entry by index.
 */
using Solutions.ContentManaging.Models;
using Solutions.GooglePhotosAPI.Model;
using UnityEngine;
using UnityEngine.UI;

public class SideListButton : GalleryButton
{
    [SerializeField]
    private CustomText _titleText;

    [SerializeField]
    private Graphic _focus;

    protected override void Awake()
    {
        base.Awake();

        // Culling the focus graphic's renderer stops it from drawing until it is un-culled.
        _focus.canvasRenderer.cull = true;
    }

    public override void Reset()
    {
        base.Reset();
        // The title stays hidden until the next Setup sets it and shows it again.
        _titleText.gameObject.SetActive(false);
    }

    public static int SelectedIndex
    {
        private get;
        set;
    }

    public static string SelectedDisplayName
    {
        private get;
        set;
    }

    public override void Setup(Content file)
    {
        base.Setup(file);

        if (file is GooglePhotosAccount || file is AddAccount)
        {
            Button.interactable = file.DisplayName != SelectedDisplayName;
        }
        else
        {
            Button.interactable = file.Index != SelectedIndex;
        }

        _titleText.text = file.DisplayName;

        var folder = file as VRGallery.Folder;
        if (folder != null)
        {
            // Folders show their item count as a suffix, so 12 items gives "(12)". Empty folders
            // get no suffix.
            var suffix = folder.ItemCount > 0 ? "(" + folder.ItemCount + ")" : string.Empty;
            _titleText.AddSuffix(suffix);
        }

        _titleText.gameObject.SetActive(true);

        if(TestController.instance.testDirty)
        {
            _titleText.SetAllDirty();
        }
    }

    public override void SetActive(bool enable)
    {
        base.SetActive(enable);

        if (enable)
            if (TestController.instance.testDirty)
            {
               _titleText.SetAllDirty();
            }
    }
}
