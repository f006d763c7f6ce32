// A plain stand-in for the Unity engine (UnityEngine.SceneManagement): a load empties the scene
// at the end of the frame and tells the host, which builds the new scene's objects.
namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.scene);
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}
