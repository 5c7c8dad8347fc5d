/*
 * Replaces the shader of the default UI canvas material at start.
 */
using UnityEngine;

public class ApplyCustomUiShader : MonoBehaviour
{
	[SerializeField]
	private Shader _customUiShader;

	private void Start ()
	{
		Canvas.GetDefaultCanvasMaterial ().shader = _customUiShader;
	}
}
