/*
 * Runs the sort-options dialog and keeps the applied sort field and order separate from the ones
 * picked in the dialog. Show loads the saved values from PlayerPrefs and selects their toggles.
 * Toggle clicks change only the picked values, and ApplyChanges copies them to the applied values,
 * saves them and logs an analytics event. Cancel and Done only raise static flags on SortByMenu,
 * and the response is left to the code that reads those flags.
 */
using Solutions.SAnalytics;
using UnityEngine;

public class SortByController : ViewController
{
    [SerializeField]
    private SortByView _view;

    private VRGallery.SortBy _currentSortBy = VRGallery.SortBy.Time;
    private VRGallery.SortBy _chosenSortBy;

    private VRGallery.Order _currentOrder = VRGallery.Order.Descending;
    private VRGallery.Order _chosenOrder;

    private void Awake()
    {
        _view.TimeToggle.onClick.AddListener(() => SetSortBy(VRGallery.SortBy.Time));
        _view.TypeToggle.onClick.AddListener(() => SetSortBy(VRGallery.SortBy.Type));
        _view.NameToggle.onClick.AddListener(() => SetSortBy(VRGallery.SortBy.Name));
        _view.SizeToggle.onClick.AddListener(() => SetSortBy(VRGallery.SortBy.Size));

        _view.AscendingToggle.onClick.AddListener(() => SetOrder(VRGallery.Order.Ascending));
        _view.DescendingToggle.onClick.AddListener(() => SetOrder(VRGallery.Order.Descending));
        
        _view.CancelButton.onClick.AddListener(() => SortByMenu.CancelButtonClicked = true);
        _view.DoneButton.onClick.AddListener(() => SortByMenu.ApplyButtonClicked = true);
    }

    private void SetSortBy(VRGallery.SortBy sortBy)
    {
        // All four toggles are deselected before one is selected, so only one shows as selected. A
        // value not listed here highlights Time but is itself still kept as the chosen value.
        _chosenSortBy = sortBy;

        _view.TimeToggle.SetSelected(false);
        _view.TypeToggle.SetSelected(false);
        _view.NameToggle.SetSelected(false);
        _view.SizeToggle.SetSelected(false);

        switch (_chosenSortBy)
        {
            case VRGallery.SortBy.Name:
                _view.NameToggle.SetSelected(true);
                break;
            case VRGallery.SortBy.Type:
                _view.TypeToggle.SetSelected(true);
                break;
            case VRGallery.SortBy.Time:
                _view.TimeToggle.SetSelected(true);
                break;
            case VRGallery.SortBy.Size:
                _view.SizeToggle.SetSelected(true);
                break;
            default:
                _view.TimeToggle.SetSelected(true);
                break;
        }
    }

    private void SetOrder(VRGallery.Order order)
    {
        // Order follows the same pattern: an unlisted value highlights Descending only on screen.
        _chosenOrder = order;

        _view.AscendingToggle.SetSelected(false);
        _view.DescendingToggle.SetSelected(false);

        switch (_chosenOrder)
        {
            case VRGallery.Order.Ascending:
                _view.AscendingToggle.SetSelected(true);
                break;
            case VRGallery.Order.Descending:
                _view.DescendingToggle.SetSelected(true);
                break;
            default:
                _view.DescendingToggle.SetSelected(true);
                break;
        }
    }

    public void ApplyChanges()
    {
        // If both picks are unchanged, nothing is saved or logged.
        if (_chosenOrder == _currentOrder && _chosenSortBy == _currentSortBy)
            return;
        
        _currentSortBy = _chosenSortBy;
        _currentOrder = _chosenOrder;

        // GetStoredValues reads these keys back, so renaming them loses the saved choices.
        PlayerPrefs.SetInt("SortByKey", (int)_currentSortBy);
        PlayerPrefs.SetInt("OrderKey", (int)_currentOrder);

        SAnalytics.RegisterEvent(GalleryEvents.SortByUsedType.BySortByType(_currentSortBy));
    }

    public void Show()
    {
        _view.FadeIn();
        GetStoredValues();
        // ResetVisual also copies the applied values into the chosen ones, so picks from a
        // cancelled session are discarded.
        ResetVisual();
    }

    public void GetStoredValues()
    {
        // Defaults when nothing is saved are given here, not taken from the field initializers
        // above.
        _currentSortBy = (VRGallery.SortBy)PlayerPrefs.GetInt("SortByKey", (int)VRGallery.SortBy.Time);
        _currentOrder = (VRGallery.Order)PlayerPrefs.GetInt("OrderKey", (int)VRGallery.Order.Descending);
    }

    private void ResetVisual()
    {
        SetSortBy(_currentSortBy);
        SetOrder(_currentOrder);
    }

    protected override View GetView()
    {
        return _view;
    }
}
