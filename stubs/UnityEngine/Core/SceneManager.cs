// Stand-in for the Unity engine's SceneManager: a host registers what each scene name builds;
// loading runs that builder on a later frame, and unloading destroys the scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are built by host-registered builders. A handle is the scene's index in a name list
    /// that grows with every load, and handle 1 is kept for DontDestroyOnLoad. Objects created
    /// while a builder runs go into the scene being built.
    /// </summary>
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int handle;

        public string name => SceneManager.NameOf(handle);
        public bool isLoaded => handle != 0 && SceneManager.IsLoaded(handle);
        public bool IsValid() => handle != 0;
        /// <summary>
        /// Unlike Unity, where buildIndex is the scene's slot in the build settings, this grows by
        /// one with every load.
        /// </summary>
        public int buildIndex => handle - 1;

        public GameObject[] GetRootGameObjects()
        {
            var h = handle;
            return EngineLoop.GameObjects.Where(g => g.scene.handle == h && g.transform.parent == null).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object obj) => obj is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static readonly List<string> Names = new List<string> { null, "DontDestroyOnLoad" };
        private static readonly HashSet<int> Loaded = new HashSet<int>();
        private static Scene _active;
        private static Scene? _building;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        internal static Scene DontDestroyScene => new Scene { handle = 1 };

        internal static Scene CreationScene => _building ?? _active;

        internal static string NameOf(int handle) => handle > 0 && handle < Names.Count ? Names[handle] : null;
        internal static bool IsLoaded(int handle) => Loaded.Contains(handle);

        /// <summary>Host: what loading the named scene builds.</summary>
        public static void Register(string sceneName, Action build)
        {
            Builders[sceneName] = build;
        }

        public static Scene GetActiveScene() => _active;

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            _active = scene;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            int h = Names.LastIndexOf(name);
            return h > 1 && Loaded.Contains(h) ? new Scene { handle = h } : default(Scene);
        }

        /// <summary>Builds the scene at once (the host's first scene).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Build(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            EngineLoop.Post(() =>
            {
                Build(sceneName, mode);
                op.SetDone();
            });
            return op;
        }

        private static void Build(string sceneName, LoadSceneMode mode)
        {
            if (!Builders.TryGetValue(sceneName, out var build))
            {
                // Unity logs this case as an error instead of throwing.
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var h in Loaded.ToList()) Unload(h);
            }
            Names.Add(sceneName);
            var scene = new Scene { handle = Names.Count - 1 };
            Loaded.Add(scene.handle);
            if (!_active.IsValid() || mode == LoadSceneMode.Single) _active = scene;
            var previous = _building;
            _building = scene;
            try
            {
                build();
            }
            finally
            {
                _building = previous;
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // Only this object's scene changes, whereas Unity moves a root object together with
            // its children.
            go.scene = scene;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            EngineLoop.Post(() =>
            {
                Unload(scene.handle);
                op.SetDone();
            });
            return op;
        }

        private static void Unload(int handle)
        {
            if (!Loaded.Remove(handle)) return;
            foreach (var go in EngineLoop.GameObjects.Where(g => g.scene.handle == handle && g.transform.parent == null).ToList())
            {
                Object.Destroy(go);
            }
            if (_active.handle == handle) _active = Loaded.Count > 0 ? new Scene { handle = Loaded.Last() } : default(Scene);
            sceneUnloaded?.Invoke(new Scene { handle = handle });
        }
    }
}
