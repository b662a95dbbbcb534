// Stand-in for Unity's engine: SceneManager (scenes are the builders the host registered with Engine).
namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    public string name { get; internal set; }
  }

  public static class SceneManager
  {
    public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
  }
}
