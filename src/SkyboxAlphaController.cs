/*
 * Tints the six skybox face renderers to one grey level, turns the skybox object on and off, and
 * saves the chosen level to PlayerPrefs under viewer_background. Enabling applies bgBright and
 * disabling applies 0. Every change passes through BrightChange, which also records the level in
 * actualBright.
 */
using UnityEngine;


public class SkyboxAlphaController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the newest instance, so any earlier instance is overwritten.
    /// </summary>
    public static SkyboxAlphaController Instance { get; private set; }
    private bool _isSkyboxActive = false;
    public bool IsSkyBoxActive { get { return _isSkyboxActive; } }

    public Renderer _skyTopMaterial;
    public Renderer _skyRightMaterial;
    public Renderer _skyLeftMaterial;
    public Renderer _skyFrontMaterial;
    public Renderer _skyBackMaterial;
    public Renderer _skyBottomMaterial;

    public float bgBright = 0.7f;
    public float actualBright = 0.7f;

    private void Awake()
    {
        Instance = this;
        _isSkyboxActive = true;
    }

    // Use this for initialization
    void Start()
    {
        // Passes true so the startup tint is not written to PlayerPrefs.
        EnableSkybox(true);
    }

    /// <summary>
    /// Toggles on the object's active state, then applies bgBright even after disabling, so the
    /// colours and the saved level end up at bgBright rather than the 0 that DisableSkybox wrote.
    /// </summary>
    public void SwitchVisibility()
    {
        if (gameObject.activeSelf)
            DisableSkybox();
        else
            EnableSkybox();

        BrightChange(bgBright);
    }


    public void SetBrightness(float brightlevel)
    {
		/*
		 * if the skybox is not activated, when we change the brightness first we activate the skybox
		 * and then we adjust the brightness.
		 * */
        if(!gameObject.activeSelf)
        {
            EnableSkybox();
        }

        BrightChange(brightlevel);
    }

    public void EnableSkybox(bool isDefaultOn = false)
    {
        _isSkyboxActive = true;
        gameObject.SetActive(true);
        BrightChange(bgBright, isDefaultOn);
    }

    public void DisableSkybox()
    {
        _isSkyboxActive = false;
        gameObject.SetActive(false);
        BrightChange(0);
    }

    /// <summary>
    /// Sets the same grey (bright, bright, bright, 1) as _Color on each face; for example, 0.7
    /// gives RGB 0.7 at full alpha. Reading .material gives each renderer its own material
    /// instance.
    /// </summary>
    private void BrightChange(float bright, bool isDefaultOn = false)
    {
        actualBright = bright;
        _skyTopMaterial.material.SetColor("_Color", new Color(bright, bright, bright, 1.0f));
        _skyRightMaterial.material.SetColor("_Color", new Color(bright, bright, bright, 1.0f));
        _skyLeftMaterial.material.SetColor("_Color", new Color(bright, bright, bright, 1.0f));
        _skyFrontMaterial.material.SetColor("_Color", new Color(bright, bright, bright, 1.0f));
        _skyBackMaterial.material.SetColor("_Color", new Color(bright, bright, bright, 1.0f));
        _skyBottomMaterial.material.SetColor("_Color", new Color(bright, bright, bright, 1.0f));

        // Only a startup call skips the save, so disabling stores 0.
        if(!isDefaultOn)
        {
            PlayerPrefs.SetFloat("viewer_background", bright);
        }
    }
}
