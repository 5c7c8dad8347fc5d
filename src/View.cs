/*
 * Base UI view that fades a CanvasGroup in and out, can also slide it by deltaPosition, and tracks
 * a four-value state. Fade runs one coroutine at a time: it animates alpha along anim over
 * anim.duration and blocks raycasts until done. It then marks the view Shown, or deactivates it
 * through HideInstantly. The Instantly methods and FinishFade jump straight to the end state and
 * stop any running fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solutions.InspectorPopulable;

[RequireComponent(typeof(CanvasGroup))]
public class View : MonoBehaviour, IInspectorPopulable
{
	public enum State { Hidden, Shown, Showing, Hiding, }

	[Header("View Properties")]

	[HideInInspector]
	public ViewAnimation anim;
	[HideInInspector]
	public AnimationCurve positionCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
	[HideInInspector]
	public Vector3 deltaPosition;

	[SerializeField]
	[HideInInspector]
	State state;

	[SerializeField]
	[HideInInspector]
	private CanvasGroup canvasGroup;

	Coroutine coroutine;

	Vector3 startPos;

	public State CurrentState { get { return state; } }
	public bool isShowing { get { return state == State.Showing; } }
	public bool isVisible { get { return state == State.Shown; } }
	public bool isHidden { get { return state == State.Hidden; } }
	public bool isHiding { get { return state == State.Hiding; } }
	public bool isTransitioning { get { return state == State.Showing || state == State.Hiding; } }

	public virtual void PopulateOnInspector()
	{
		canvasGroup = GetComponentInChildren<CanvasGroup>(true);
		if (!canvasGroup)
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		// The view starts as Shown only when the object is active and alpha is exactly 1; anything
		// else starts as Hidden.
		state = isActiveAndEnabled && canvasGroup.alpha == 1f ? State.Shown : State.Hidden;
	}

	protected virtual void Awake ()
	{
		startPos = transform.localPosition;
	}

	/// <summary>
	/// Without this, a view disabled mid fade-out would stay Hiding, and a later Fade(false) would
	/// be ignored.
	/// </summary>
	void OnDisable()
	{
		// in case the animation is disabled too soon
		if (isHiding)
			HideInstantly();
	}

	public void Toggle(UnityAction callback = null)
	{
		// Does nothing while a fade is running, since only Hidden and Shown are handled.
		if (isHidden)
			Fade(true, callback);
		else if(isVisible)
			Fade(false, callback);
	}
	public void FadeIn(UnityAction callback = null)
	{
		Fade(true, callback);
	}

	public void FadeOut(UnityAction callback = null)
	{
		Fade (false, callback);
	}

	public void Fade(bool fadeIn = true, UnityAction callback = null)
	{
		if (fadeIn && (isShowing || isVisible))
			return;
		if (!fadeIn && (isHiding || isHidden))
			return;

		// The object is activated first because a coroutine cannot start on an inactive object. If
		// a parent is still inactive, no fade starts and the state is left unchanged.
		gameObject.SetActive (true);

		if (coroutine != null)
			StopCoroutine (coroutine);

		if (gameObject.activeInHierarchy)
			coroutine = StartCoroutine (FadeCoroutine (fadeIn, callback));
	}

	IEnumerator FadeCoroutine(bool fadeIn, UnityAction callback)
	{
		float lerp = 0.0f;
		float from = fadeIn ? 0 : 1;
		float to = !fadeIn ? 0 : 1;
		Vector3 beginPos = this.transform.localPosition;
		// Fading in slides from the current position to startPos minus deltaPosition; fading out
		// returns to startPos.
		Vector3 endPos = startPos + (fadeIn ? -deltaPosition : Vector3.zero);

		state = fadeIn ? State.Showing : State.Hiding;

		canvasGroup.blocksRaycasts = false;
				
		do {
			// With anim.duration 0.5 at 60 fps, lerp grows by about 0.033 per frame, so the fade
			// takes about 30 frames.
			lerp += Time.deltaTime / anim.duration;

			canvasGroup.alpha = Mathf.Lerp(from, to, anim.Evaluate(lerp));

			if (deltaPosition != Vector3.zero)
				transform.localPosition = Vector3.Lerp(beginPos, endPos, positionCurve.Evaluate(lerp));

			yield return null;

		} while (lerp < 1.0f);

		canvasGroup.blocksRaycasts = true;
		
		if (fadeIn)
		{
			state = State.Shown;
		}
		else
			HideInstantly ();

		if (callback != null) callback();

		coroutine = null;
	}

	public void HideInstantly()
	{
		canvasGroup.alpha = 0.0f;
		
		gameObject.SetActive (false);

		state = State.Hidden;

		if (coroutine != null)
			StopCoroutine (coroutine);
	}
	public void ShowInstantly()
	{
		canvasGroup.alpha = 1.0f;

		canvasGroup.blocksRaycasts = true;

		gameObject.SetActive (true);

		state = State.Shown;

		if (coroutine != null)
			StopCoroutine (coroutine);
	}

	public void FinishFade()
	{
		if (isHiding)
			HideInstantly ();
		else if (isShowing)
			ShowInstantly ();
	}

	public void SetIgnoreParentGroups(bool ignore)
	{
		canvasGroup.ignoreParentGroups = ignore;
	}

	public void SetAlpha(float alpha)
	{
		canvasGroup.alpha = alpha;
	}

	public void SetBlocksRaycasts(bool value = false)
	{
		canvasGroup.blocksRaycasts = value;
	}
}
