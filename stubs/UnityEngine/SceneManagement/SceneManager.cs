// Stand-in for UnityEngine.SceneManagement.SceneManager, Scene and LoadSceneMode (Unity engine): there are no scenes to load; loading one keeps the objects there are, makes it the active scene and sends sceneLoaded at the end of the frame.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public string path => "Assets/Scenes/" + name + ".unity";
        public bool isLoaded => true;
        public bool IsValid() => name != null;
        public int rootCount => GameObject.Roots.Count;
        public GameObject[] GetRootGameObjects() => GameObject.Roots.ToArray();
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        private static Scene _active = new Scene("Main", 0);

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Fixed at one; Unity counts the loaded scenes.
        /// </summary>
        public static int sceneCount => 1;
        public static Scene GetActiveScene() => _active;
        /// <summary>
        /// Accepts any scene and always returns true; Unity returns false for a scene that is not
        /// loaded.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { var old = _active; _active = scene; activeSceneChanged?.Invoke(old, scene); return true; }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex.ToString(), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { isDone = false };
            Action loaded = null;
            loaded = () =>
            {
                FrameLoop.FrameEnded -= loaded;
                var old = _active;
                var scene = new Scene(sceneName, int.TryParse(sceneName, out var i) ? i : 0);
                if (mode == LoadSceneMode.Single)
                {
                    sceneUnloaded?.Invoke(old);
                    _active = scene;
                    activeSceneChanged?.Invoke(old, scene);
                }
                sceneLoaded?.Invoke(scene, mode);
                op.Complete();
            };
            FrameLoop.FrameEnded += loaded;
            return op;
        }
    }
}
