using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's part for the tests: each test starts from a clean engine and clean PlayerPrefs,
/// and builds its scene's objects here.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// A new object with a component, its fields set before it wakes, as a scene sets them.
    /// </summary>
    protected static T Add<T>(string name, System.Action<T> fields = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        fields?.Invoke(component);
        go.SetActive(true);
        return component;
    }
}
