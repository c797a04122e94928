// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): a load builds the named scene
// from the table the start registered, at the end of the frame.
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { World.LoadScene(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { World.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = World.activeScene }; }
    }
}
