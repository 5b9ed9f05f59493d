// Stand-in for UnityEngine.SceneManagement: a scene is a builder that the host registers with
// PlayerLoop.RegisterScene; LoadScene loads it at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        // The scene's root objects, without those kept by DontDestroyOnLoad.
        public GameObject[] GetRootGameObjects() => PlayerLoop.SceneRoots();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.activeScene };

        // An unknown name throws at once.
        public static void LoadScene(string sceneName) => PlayerLoop.RequestScene(sceneName);
    }
}
