/*
 * Drives a pair of Viewer2DView images. A new texture crossfades by fading out the current view
 * and fading in the other one, while size tweens and a slow vertical UV drift run as coroutines.
 * The current index chooses which view the UvRect, Texture and material calls address. Size is
 * written to every view so both stay matched across a swap. Expects views to hold the two
 * children, as PopulateOnInspector sets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class Viewer2DController : MonoBehaviour, IInspectorPopulable
{
	[SerializeField, InspectorPopulated]
	private Viewer2DView[] views;

	private Coroutine tweenSizeCoroutine;
	private Coroutine uvAnimationCoroutine;

	/// <summary>
	/// Index of the view now showing; with two views it alternates between 0 and 1 on each texture
	/// change.
	/// </summary>
	private int current;
	/// <summary>
	/// Either +1 or -1, picked at random when a drift starts with a reset.
	/// </summary>
	private int uvAnimDirection;
	private const float uvAnimationStep = 0.001f;

	private bool animateUv;

	public Rect UvRect
	{
		get
		{
			return views[current].UvRect;
		}

		set
		{
			views[current].UvRect = value;
		}
	}

	public Texture Texture
	{
		get
		{
			return views[current].Texture;
		}

		set
		{
			views[current].Texture = value;
		}
	}

	public Vector2 SizeDelta
	{
		get
		{
			return views[current].SizeDelta;
		}

		set
		{
			// Writes every view, not only the current one, so the hidden view already has the
			// right size when it fades in.
			foreach(var _view in views)
			{
				_view.SizeDelta = value;
			}
		}
	}

	public void PopulateOnInspector()
	{
		views = new Viewer2DView[2];
		views[0] = InspectorUtils.GetComponentInChild<Viewer2DView>(gameObject, "Image1");
		views[1] = InspectorUtils.GetComponentInChild<Viewer2DView>(gameObject, "Image2");
	}


	/// <summary>
	/// Does nothing if that texture is already showing. Otherwise, with current at 0, view 0 fades
	/// out and current becomes 1, and view 1 gets the texture and fades in, with action passed to
	/// its FadeIn.
	/// </summary>
	public void FadeTextureTo(Texture texture, UnityAction action = null)
	{
		if(views[current].Texture != texture)
		{
			views[current].FadeOut(null);

			current = (current + 1) % views.Length;

			views[current].Texture = texture;
			views[current].FadeIn(action);
		}
	}

	/// <summary>
	/// Stops the size tween, ends any fade and clears both textures; the UV drift is left to
	/// CancelUvAnimation.
	/// </summary>
	public void Reset()
	{
		CancelTween();

		foreach(var _view in views)
		{
			_view.FinishFade();
			_view.Texture = null;
		}
	}

	public void AnimateTextureUv(bool resetUv = true)
	{
		CancelUvAnimation();
		animateUv = true;

		// On an inactive object no coroutine starts, though animateUv stays true.
		if(gameObject.activeInHierarchy)
		{
			uvAnimationCoroutine = StartCoroutine(AnimateUvRoutine(resetUv));
		}
	}

	private IEnumerator AnimateUvRoutine(bool resetUv)
	{
		var _uvRect = views[current].UvRect;

		if(resetUv)
		{
			// Random.Range with int arguments excludes the maximum, so 0 or 1 maps to -1 or +1.
			uvAnimDirection = UnityEngine.Random.Range(0, 2) * 2 - 1;

			// Starts 0.1 behind the direction of travel; at 0.001 per fixed step, it takes 100
			// fixed steps to return to the old offset.
			_uvRect.y = uvAnimDirection > 0 ? _uvRect.y - 0.1f : _uvRect.y + 0.1f;

			views[current].UvRect = _uvRect;
		}

		// Moves one step per fixed update, so the drift speed follows the physics rate, not the
		// frame rate.
		var _wait = new WaitForFixedUpdate();

		while(animateUv)
		{
			_uvRect = views[current].UvRect;
			_uvRect.y += uvAnimDirection * uvAnimationStep;

			views[current].UvRect = _uvRect;

			yield return _wait;
		}
	}

	public void CancelUvAnimation()
	{
		if(uvAnimationCoroutine != null)
		{
			animateUv = false;
			StopCoroutine(uvAnimationCoroutine);
			uvAnimationCoroutine = null;
		}
	}

	public void CancelTween()
	{
		if(tweenSizeCoroutine != null)
		{
			StopCoroutine(tweenSizeCoroutine);
			tweenSizeCoroutine = null;
		}
	}

	public void SetMaterialProperty(string property, int value)
	{
		views[current].SetMaterialProperty(property, value);
	}

	public void TweenSize(Vector2 to, float time)
	{
		CancelTween();

		// Skips the coroutine when the current view already has the target size, but a running
		// tween is still cancelled first.
		if(views[current].SizeDelta != to)
		{

			tweenSizeCoroutine = StartCoroutine(TweenSizeRoutine(to, time));
		}
	}

	private IEnumerator TweenSizeRoutine(Vector2 to, float interval)
	{
		var _initialSize = views[current].SizeDelta;

		var _startTime = Time.time;

		var t = 0f;
		while(t < 1.0f)
		{
			// For example, with interval 0.5 s and 0.25 s elapsed, t is 0.5, halfway on each axis.
			// The loop ends on the frame t reaches 1, leaving exactly the target size.
			t = Mathf.Clamp01((Time.time-_startTime) / interval);

			foreach(var _view in views)
			{
				var _x = Mathf.Lerp(_initialSize.x, to.x, t);
				var _y = Mathf.Lerp(_initialSize.y, to.y, t);

				_view.SizeDelta = new Vector2(_x, _y);
				// Flags the material for rebuild so the resized graphic redraws.
				_view.SetMaterialDirty();
			}

			yield return null;
		}
	}

	public void SetMaterialsDirty()
	{
		foreach(var _view in views)
		{
			_view.SetMaterialDirty();
		}
	}
}
