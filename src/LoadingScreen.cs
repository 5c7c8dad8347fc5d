/*
 * Runs the loading scene. On wake it logs the build info and wires the quit button. On start it
 * shows either the splash or the out-of-storage view, then loads MainScene additively. Only when
 * storage is available does it wait for that load. It then moves itself into MainScene, makes that
 * scene active, gives the splash canvas the main camera and unloads LoadingScene.
 */
using Solutions.Platforms;
using UnityEngine;
using UnityEngine.SceneManagement;
using Solutions.InspectorPopulable;
using Solutions.InspectorPopulable.InspectorDrawer;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour,IInspectorPopulable
{

    private Scene _mainScene;

    [SerializeField] private MeshRenderer _mesh;
    [SerializeField] private GameObject _splashGameObject;
    [SerializeField] private GameObject _outOfStorageGameObject;
    [SerializeField] private SplashController _splashController;
    [SerializeField] private Canvas _splashCanvas;
    [SerializeField,InspectorPopulated] private CustomButton _quitButton;
    public void PopulateOnInspector()
    {
        _quitButton=InspectorUtils.GetFirstComponentInHierarchy<CustomButton>(this.gameObject);
    }

    private void Awake()
    {
        // Stack traces are turned off only for the info line below, then restored to script-only.
        Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);
        string info = "### - Quavilor VR Gallery - " + Application.version;
        TextAsset textAsset = Resources.Load<TextAsset>("version");
        // The "version" resource is optional. When it is missing, the line holds only the
        // application version.
        if (textAsset != null)
        {
            info = info + " - " + textAsset;
        }
        Debug.Log(info);
        Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.ScriptOnly);

        _quitButton.onClick.AddListener(PlatformService.Quit);
    }

    private void OnMainSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Queue 5000 puts the mesh after all lower render queues, so it draws over the newly
        // loaded scene.
        _mesh.material.renderQueue = 5000;

        _mainScene = SceneManager.GetSceneByName("MainScene");
        // Moving this object into MainScene keeps it alive when LoadingScene is unloaded below.
        SceneManager.MoveGameObjectToScene(gameObject, _mainScene);
        SceneManager.SetActiveScene(_mainScene);

        // The old camera goes away with LoadingScene, so the splash canvas needs MainScene's
        // camera.
        _splashCanvas.worldCamera = Camera.main;

        SceneManager.UnloadSceneAsync("LoadingScene");
    }

    private void Start()
    {
        var isOutOfStorage = PlatformService.IsOutOfStorage;
        _outOfStorageGameObject.SetActive(isOutOfStorage);
        _splashGameObject.SetActive(!isOutOfStorage);
        // When out of storage, there is no handler, so the scenes are never switched and the
        // out-of-storage view stays in place.
        if (!isOutOfStorage)
        {
            SceneManager.sceneLoaded += OnMainSceneLoaded;
        }
        SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);
    }
}
