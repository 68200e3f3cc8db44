// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement, and UnityEngine.AsyncOperation): scenes built by registered builders.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        internal Scene(string name)
        {
            this.name = name;
            isLoaded = true;
        }

        public string name { get; private set; }
        public bool isLoaded { get; internal set; }

        public GameObject[] GetRootGameObjects()
        {
            return Engine.all.Where(g => g.transform.parentT is null && g.sceneRef == this).ToArray();
        }
    }

    // Loads take effect at the end of the frame. The DontDestroyOnLoad objects are not in a counted scene.
    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.scenes.Count; } }
        public static Scene GetSceneAt(int index) { return Engine.scenes[index]; }
        public static Scene GetActiveScene() { return Engine.ActiveScene(); }

        public static void LoadScene(string sceneName)
        {
            if (Engine.Known(sceneName)) Engine.Queue(sceneName, true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.Known(sceneName) ? Engine.Queue(sceneName, mode == LoadSceneMode.Single) : null;
        }

        // Moves the roots of source into destination and unloads source.
        public static void MergeScenes(Scene sourceScene, Scene destinationScene)
        {
            foreach (var g in sourceScene.GetRootGameObjects()) g.sceneRef = destinationScene;
            sourceScene.isLoaded = false;
            Engine.scenes.Remove(sourceScene);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
