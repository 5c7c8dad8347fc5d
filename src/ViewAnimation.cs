/*
 * An asset holding a view animation's duration and easing curve; Evaluate maps progress through
 * the curve, which runs linear from 0 to 1 by default.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ViewAnimation", menuName = "View/New Animation", order = 1)]
public class ViewAnimation : ScriptableObject
{
	public float duration = 0.1f;

	[SerializeField]
	private AnimationCurve curve = AnimationCurve.Linear(0, 0, 1, 1);

	public float Evaluate(float lerp)
	{
		return curve.Evaluate(lerp);
	}
}
