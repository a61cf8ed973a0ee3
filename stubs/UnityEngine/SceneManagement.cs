// Stand-in for the Unity engine: UnityEngine.SceneManagement. A scene is the builder a host
// registered for its build index (Host.RegisterScene).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Inside a frame the scene is swapped at the end of that frame; otherwise at once.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
