// Stand-in for UnityEngine.SceneManagement: the game's files only name the namespace; play/ builds the scene.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
