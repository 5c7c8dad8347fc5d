/*
 * Shows a seek time and the current time as two text labels on its view.
 */
using UnityEngine;

public class SeekBySwipeController : ViewController
{
    [SerializeField]
    private SeekTimeView _view;

    protected override View GetView()
    {
        return _view;
    }

    public void SetSeekTime(string text)
    {
        _view.SeekTime.text = text;
    }

    public void SetCurrentTime(string text)
    {
        _view.CurrentTime.text = text;
    }
}
