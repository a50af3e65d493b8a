// Stand-in for Unity's UnityEngine.SceneManagement (engine is not available here): scenes are built by host-registered builders.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the current frame.
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName, null);

        // progress stays at 0.9 until allowSceneActivation is set, then the scene loads at the end of a frame.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Host.RequestScene(sceneName, op);
            return op;
        }
    }
}
