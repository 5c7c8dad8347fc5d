/*
 * Shows an info panel whose two buttons switch its text between 3D info and the open-source
 * license. Each time the panel is enabled, it simulates an Info3D click so it opens on that text.
 */
using UnityEngine;
using Solutions.InspectorPopulable;

public class MoreInfoController : ViewController, IInspectorPopulable
{
    [SerializeField]
    private MoreInfoView _view;

    public MoreInfoView View => _view;

    public void PopulateOnInspector()
    {
        _view = GetComponentInChildren<MoreInfoView>(true);
    }

    private void Awake()
    {
        _view.Info3DButton.onClick.AddListener(() => _view.DisplayText(MoreInfoView.Content.Info3D));
        _view.OpenSourceButton.onClick.AddListener(() => _view.DisplayText(MoreInfoView.Content.OpenSourceLicense));
    }

    private void OnEnable()
    {
        _view.Info3DButton.onClick.Invoke();
    }

    protected override View GetView()
    {
        return _view;
    }
}
