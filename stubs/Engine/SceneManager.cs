// Stand-in for UnityEngine.SceneManagement: scenes are host builders keyed by build index.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => EngineHost.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.scene };
    }
}
