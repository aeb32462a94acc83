// Stand-in for the Unity engine's scene loading: the host builds each scene's objects.
using System;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    static Scene active;

    public static event Action<Scene> sceneLoaded;
    public static Scene GetActiveScene() => active;

    // Every object goes, then the host builds the new scene
    public static void LoadScene(string sceneName)
    {
        Engine.Clear();
        active.name = sceneName;
        sceneLoaded?.Invoke(active);
    }
}
