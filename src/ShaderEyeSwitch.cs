/*
 * Before each camera culls, publishes eyeValue as the global shader float _EyeValue, so shaders
 * see the value of the camera now rendering.
 */
using UnityEngine;

public class ShaderEyeSwitch : MonoBehaviour
{
    public float eyeValue = 0.0f;

    private MeshRenderer meshRenderer;

    // Use this for initialization
    void Start()
    {
    }


    void OnPreCull()
    {
        Shader.SetGlobalFloat("_EyeValue", eyeValue);
    }
}
