// Part of the stand-in for the Unity engine: scenes by build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public record Scene(string name, Action fill);

public static class SceneManager
{
    public static List<Scene> scenes = new();
    internal static Scene active;

    public static Scene GetActiveScene() => active;

    // Acts at the end of the frame.
    public static void LoadScene(int sceneBuildIndex)
    {
        if (sceneBuildIndex >= 0 && sceneBuildIndex < scenes.Count) Engine.sceneToLoad = sceneBuildIndex;
        else Debug.Log($"Scene {sceneBuildIndex} is not in the build");
    }
}
