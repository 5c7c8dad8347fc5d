/*
 * Writes the given value to the _Brightness float of each listed renderer's material.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SkyboxController : MonoBehaviour {
	[SerializeField] private Renderer[] _renderers;

	public void ChangeValue(float value) {
		for (int i = 0; i < _renderers.Length; i++) {
			_renderers[i].material.SetFloat("_Brightness", value);
		}
	}
}
