/*
 * Exposes debug feature switches as bool properties for other code to read, and runs a debug test
 * panel. Outside debug builds every property returns true, and Awake returns before any UI is
 * touched. Awake keeps the first instance in the static field and destroys later duplicates. In
 * debug builds it shows the test button's parent, makes the button toggle the side canvas, and
 * links the OTG toggle to OTGService. It also links each slider to its label.
 */
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine;
using UnityEngine.UI;

public class TestController : MonoBehaviour
{
	public static TestController instance;

	public bool testPooled
	{
		get
		{
			// The toggle fields are read only in debug builds, so they may stay unassigned
			// elsewhere.
			return isDebugging ? testTogglePooled.isOn : true;
		}
	}

	public bool testDirty
	{
		get
		{
			return isDebugging ? testToggleDirty.isOn : true;
		}
	}


	public bool testUpdateTexture
	{
		get
		{
			return isDebugging ? testToggleUpdateTexture.isOn : true;
		}
	}

	public bool testScroll
	{
		get
		{
			return isDebugging ? testToggleScroll.isOn : true;
		}
	}

	public bool testCurvedVertex
	{
		get
		{
			return isDebugging ? testToggleCurvedVertex.isOn : true;
		}
	}

	public bool testOTGMount
	{
		get
		{
			return isDebugging ? testToggleOTGMount.isOn : true;
		}
	}

	public Button testButton;

	public GameObject sideCanvas;

	bool isDebugging;

	[SerializeField] Toggle testTogglePooled;
	[SerializeField] Toggle testToggleDirty;
	[SerializeField] Toggle testToggleUpdateTexture;
	[SerializeField] Toggle testToggleScroll;
	[SerializeField] Toggle testToggleCurvedVertex;
	[SerializeField] Toggle testToggleOTGMount;
	[SerializeField] Text sensitivityText;
	[SerializeField] Slider sensitivitySlider;
	[SerializeField] Text decelerationRateText;
	[SerializeField] Slider decelerationRateSlider;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}

		// This is the only place isDebugging is set, so it stays false in non-debug builds.
		if (Debug.isDebugBuild)
		{
			isDebugging = true;
		}

		if (!isDebugging)
		{
			return;
		}

		testButton.transform.parent.gameObject.SetActive(isDebugging);

		testButton.onClick.AddListener(() =>
		{
			OpenTestWindow();
		});

		testToggleOTGMount.onValueChanged.AddListener(OTGMountChanged);

		sensitivitySlider.onValueChanged.AddListener(delegate(float value)
		{
			sensitivityText.text = "Sensitivity: " + value.ToString("F3");
		});
		// The value is set after its listener is added, so when it changes the listener writes the
		// label text.
		sensitivitySlider.value = 5.0f;

		decelerationRateSlider.onValueChanged.AddListener(delegate(float value)
		{
			decelerationRateText.text = "Deceleration: " + value.ToString("F3");
		});
		decelerationRateSlider.value = 0.135f;
	}

	public void OpenTestWindow()
	{
		sideCanvas.SetActive(!sideCanvas.activeSelf);
	}

	void OTGMountChanged(bool enable)
	{
		OTGService.otgConnected = enable;
		// Enabling the toggle points the root at a folder relative to Application.dataPath, and
		// disabling it clears the root.
		OTGService.otgRoot = enable ? Application.dataPath + "/../../VRGallery_Desktop/Storage/USB" : string.Empty;
	}
}
