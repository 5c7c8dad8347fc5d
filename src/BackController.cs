/*
 * Turns the back input into single clicks, ignoring long presses and double clicks. Update runs
 * whichever poll method _update holds, switching between waiting for a press and waiting for its
 * release. A short release schedules ExecuteBack after Delay, and a second click inside
 * Back.MultipleClickTime cancels it.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;
using UnityEngine.Events;

public class BackController : MonoBehaviour {
    private UnityEngine.Events.UnityAction _update;
	private const float Delay = 0.5f;
    private bool _isExecuting = false;
	void Awake()
	{
        _update = CheckBackDown;
	}

	void CheckBackDown()
	{
        if (InputManager.BackButton)
        {
            Back.PressTime = Time.time;
            _update = CheckBackUp;
        }
	}

	void CheckBackUp()
	{
        if(InputManager.BackButton)
			return;

        float intervalTime = Time.time - Back.PressTime;
        bool isLongClick = intervalTime > Back.LongClickTime;
		_update = CheckBackDown;

		if (!isLongClick)
            BackClicked();
	}

	void Update()
	{
        _update();
	}

	void BackClicked()
	{
        Back.ClickedTwice = Time.time - Back.LastClickTime < Back.MultipleClickTime;
        Back.LastClickTime = Time.time;

        if (Back.ClickedTwice)
        {
            // Don't execute back if a double click occurred
            _isExecuting = false;
            CancelInvoke();
        }
        else if (!_isExecuting)
        {
            _isExecuting = true;
            // The string must match the ExecuteBack method name. For example, a click at 0 s sets
            // Back.ClickedOnce at 0.5 s unless a double click cancels it first.
            Invoke("ExecuteBack", Delay);
        }
	}

    void ExecuteBack()
    {
        Back.ClickedOnce = true;
        _isExecuting = false;
    }
}
