// A plain stand-in of Unity's scene manager, not the engine: each scene is built by code that the
// host registers (see Host in UnityEngine.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Additive = 1 }

public class Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    internal static Action[] builds;
    internal static readonly List<Scene> loaded = new();
    internal static readonly Queue<AsyncOperation> operations = new();
    internal static Scene active, building, kept = new() { buildIndex = -1 };

    public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) =>
        Queue(() => Load(sceneBuildIndex));

    public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
    {
        var scene = loaded.Find(s => s.buildIndex == sceneBuildIndex) ?? throw new ArgumentException("Scene to unload is invalid");
        return Queue(() => Unload(scene));
    }

    public static Scene GetSceneAt(int index) => loaded[index];
    /// <summary>
    /// A scene that is not loaded gives null here; Unity's Scene is a struct and it returns an
    /// invalid one instead.
    /// </summary>
    public static Scene GetSceneByBuildIndex(int buildIndex) => loaded.Find(s => s.buildIndex == buildIndex);
    public static bool SetActiveScene(Scene scene) => (active = scene) != null;

    static AsyncOperation Queue(Action done)
    {
        var operation = new AsyncOperation { done = done };
        operations.Enqueue(operation);
        return operation;
    }

    // One operation at a time, in the order asked, each over four frames.
    internal static void Step()
    {
        if (operations.Count == 0 || (operations.Peek().progress += 0.25f) < 1f) return;
        var operation = operations.Dequeue();
        operation.done();
        operation.isDone = true;
    }

    internal static void Load(int index)
    {
        var scene = building = new Scene { buildIndex = index };
        loaded.Add(scene);
        active ??= scene;
        builds[index]();
        building = null;
        Host.Wake();
        Debug.Log($"scene {index} loaded");
    }

    static void Unload(Scene scene)
    {
        loaded.Remove(scene);
        // Unity would call OnDisable and OnDestroy on these; this stub calls neither.
        foreach (var g in GameObject.all.Where(g => g.scene == scene).ToList()) g.Kill();
        if (active == scene) active = loaded.FirstOrDefault();
        Debug.Log($"scene {scene.buildIndex} unloaded");
    }
}
