/*
 * List cell for a horizontal strip showing either a video (thumbnail, name and duration) or a
 * media filter (preview and name). The button is made unclickable for the video already playing or
 * the filter already applied. Any other content culls the cell's renderers and hides its children.
 * SetupAtlas points the image at this cell's tile in a shared atlas texture, and
 * ResetGridButtonUVRect restores the full texture.
 */
using UnityEngine;
using UnityEngine.UI;
using Solutions.ContentManaging.Models;
using VRGallery;
using Solutions.InspectorPopulable.InspectorDrawer;

public class HorizontalListButton : GalleryButton
{
    [SerializeField, HideInInspector] private GridButtonImage _image;
    [SerializeField] private Text _topText;
    [SerializeField] private Text _bottomText;
    [SerializeField] private Color _color;

    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        _topText = InspectorUtils.GetComponentInChild<Text>(gameObject, "TopText");
        _bottomText = InspectorUtils.GetComponentInChild<Text>(gameObject, "BottomText");
        _image = GetComponentInChildren<GridButtonImage>(true);
    }

    public void ResetGridButtonUVRect()
    {
        // A UV rect of (0, 0, 1, 1) shows the whole texture again, undoing SetupAtlas.
        _image.SetUV(0, 0, 1, 1);
    }

	public override void SetupAtlas(int columns, int totalButtons)
	{
        // Example: columns 4, totalButtons 10 and Index 6 give x = 2/4 = 0.5, w = 0.25, rows =
        // ceil(10/4) = 3, i = 1, y = 1/3 and h = 1/3. In Unity's UV space, row 0 is at the bottom
        // of the texture.
        float normalizedX = (float)(Index % columns) / columns;
        float normalizedW = 1.0f / columns;
        
        int rows = Mathf.CeilToInt((float)totalButtons / columns); 
        int i = Mathf.FloorToInt((float)Index / columns);
        float normalizedY = (float)i / rows;
        float normalizedH = 1.0f / rows;

		_image.SetUV(normalizedX, normalizedY, normalizedW, normalizedH);
	}

	public override void Reset()
	{
		base.Reset();
        _image.Reset();
        _topText.gameObject.SetActive(false);
        _bottomText.gameObject.SetActive(false);
	}

	public override void Setup(Content file, Texture texture, Vector2 cellSize, Vector2 spacing, Vector2 gridFormat)
	{
        base.Setup(file);
        _image.SetColor(_color);

        // With raycasts off, the image does not catch pointer events.
        _image.EnableRaycast(false);

		bool useImage = false;
		bool useBottomText = false;
		bool useTopText = false;
	    var video = file as Video;

        if (video != null)
		{
		    if (video.IsCorrupted)
		    {
		        _image.SetTexture(null);
                // A corrupted video shows no texture and the same dark translucent tint used for
                // placeholders.
                _image.SetColor(new Color(0f,0f,0f,0.7f));
            }
            else
		    {
                _image.SetTexture(texture);
            }
		    useImage = true;
            // Player.CurrentFile must be a non-null Video here, or the cast or the Data read
            // throws. The row whose data matches the playing video cannot be clicked.
            SetButtonInteractable(video.Data != ((Video) Player.CurrentFile).Data);

            // Duration is in milliseconds; zero leaves the bottom text hidden. For example,
            // 3725000 gives 3725 s and "01:02:05".
            if (video.Duration != 0)
			{
				System.TimeSpan ts = System.TimeSpan.FromSeconds(video.Duration / 1000f);
                _bottomText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
				useBottomText = true;
			}
            _topText.text = video.DisplayName;
            useTopText = true;
        }
        else if (file is MediaFilter)
		{
		    _topText.text = file.DisplayName;
            _image.SetTexture(texture);
            if (Viewer.CurrentFile != null)
            {
                // The filter whose Index equals the viewer's FilterId is disabled. With no current
                // file, interactable keeps its previous value.
                SetButtonInteractable(file.Index != Viewer.CurrentFile.FilterId);
            }
            
            useImage = true;
            useTopText = true;
		}
        else
		{
			// For other content, all three flags stay false, so the children are hidden below as
			// well as culled.
			SetActive(false);
		}

        _image.gameObject.SetActive(useImage);
        _topText.gameObject.SetActive(useTopText);
        _bottomText.gameObject.SetActive(useBottomText);

        if (TestController.instance.testDirty)
        {
            _image.SetAllDirty();
            _topText.SetAllDirty();
            _bottomText.SetAllDirty();
        }
	}

    public override void SetActive(bool enable)
    {
        base.SetActive(enable);
        // Only when showing the cell does testDirty force the children to rebuild.
        if (enable && TestController.instance.testDirty)
        {
            _image.SetAllDirty();
            _topText.SetAllDirty();
            _bottomText.SetAllDirty();
        }
    } 
}
