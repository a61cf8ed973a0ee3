// Stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is the builder a host
// registered for its build index (Host.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int index)
        {
            buildIndex = index;
        }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);

        // Inside a frame the scene is swapped at the end of that frame; otherwise at once.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
