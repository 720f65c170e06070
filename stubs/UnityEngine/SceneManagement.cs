// A stand-in for the Unity engine, not the engine: scene loading, carried out by Engine at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>
        /// Takes effect at the end of the frame; an unregistered name is an error.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.Builder(sceneName);
            Engine.pendingScene = sceneName;
        }
    }
}
