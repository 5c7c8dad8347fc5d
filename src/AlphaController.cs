/*
 * Fades a UI panel between a faded and a visible state. SetState switches raycast blocking and
 * snaps every extra canvas group in _zeroAlphaCanvasGroups to 0 or 1 right away. It then either
 * sets the main group's alpha at once or starts ApplyAlpha, which eases it over about 0.2 seconds.
 */
using System.Collections;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class AlphaController : MonoBehaviour,IInspectorPopulable
{
	public enum State
	{
		Faded,
		Visible
	}
    [SerializeField] private CanvasGroup[] _zeroAlphaCanvasGroups;
    [SerializeField,InspectorPopulated]private CanvasGroup canvasGroup;
    /// <summary>
    /// Alpha the main group reaches when faded. The extra groups always go fully to 0 instead.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float alphaOnFaded = 0.5f;
    public void PopulateOnInspector()
    {
        canvasGroup = GetComponentInChildren<CanvasGroup>(true);
    }
    public void SetState(State state, bool instantly = false)
	{
		float finalAlpha;
		switch (state)
		{
			case State.Faded:
				{
					canvasGroup.blocksRaycasts = false;
				    for (int index = 0; index < _zeroAlphaCanvasGroups.Length; index++)
				    {
				        _zeroAlphaCanvasGroups[index].alpha = 0;
				    }
					finalAlpha = this.alphaOnFaded;
					break;
				}
			case State.Visible:
			default:
				{
				    for (int index = 0; index < _zeroAlphaCanvasGroups.Length; index++)
				    {
				        _zeroAlphaCanvasGroups[index].alpha = 1;
				    }
					canvasGroup.blocksRaycasts = true;
					finalAlpha = 1f;
					break;
				}
		}
		// Stops any fade that is still running, so an older ApplyAlpha cannot keep writing alpha
		// after this new target is set.
		this.StopAllCoroutines();
		if (instantly)
		{
			canvasGroup.alpha = finalAlpha;
		}
		else
		{
			this.StartCoroutine(this.ApplyAlpha(finalAlpha));
		}
	}

	/// <summary>
	/// The blend factor grows by deltaTime/0.2 each frame. At 60 fps that is about 0.083 per frame,
	/// so the fade takes about 12 frames. Mathf.Lerp clamps the factor above 1, so the last step
	/// lands exactly on finalAlpha.
	/// </summary>
	private IEnumerator ApplyAlpha(float finalAlpha)
	{
		const float duration = 0.2f;
		var lerp = 0f;
		var startAlpha = canvasGroup.alpha;
		do
		{
			lerp += Time.deltaTime / duration;
			canvasGroup.alpha = Mathf.Lerp(startAlpha, finalAlpha, lerp);
			yield return null;
		} while (lerp < 1f);
	}
}
