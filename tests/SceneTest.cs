/*
 * Serves as the base for the engine-backed tests: it resets the engine, gives each test its own
 * save folder and supplies helpers. The helpers publish and load bundles, run frames until a
 * condition holds, find spawned prefabs, read and write fields by reflection and build child
 * objects. Test parallelization is switched off for the assembly because the engine and many game
 * classes keep static state.
 */
using System;
using System.IO;
using System.Reflection;
using AssetBundles;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a clean engine and its own persistentDataPath.
/// </summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the Guid gives every test its own temporary
    /// folder.
    /// </summary>
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        // The reset must come before persistentDataPath is set, so the path belongs to the fresh
        // engine.
        EngineHost.Reset();
        Application.persistentDataPath = Path.Combine(folder, "save");
    }

    protected static string Bundles { get { return Path.Combine(AppContext.BaseDirectory, "Bundles"); } }

    /// <summary>
    /// Publishes the bundles straight into the cache and loads the named ones, as the logo scene leaves them.
    /// </summary>
    protected static void LoadBundles(params string[] names)
    {
        // Publishing straight into CachePath skips the download step, so LoadAssetBundle finds the
        // bundles already cached.
        BundleServer.Publish(Bundles, AssetBundleUpdate.CachePath);
        LoadManager.Instance.Init();
        LoadManager.LoadAssetBundle(names, "test", null, null, null);
    }

    protected static void RunUntil(Func<bool> done, int frames = 2000)
    {
        // The condition is checked before each frame, so a condition that already holds runs no
        // frames. When it still fails after the limit, the assert reports the frame count.
        for (int i = 0; i < frames && !done(); i++)
            EngineHost.Frame();
        Assert.True(done(), "not reached in " + frames + " frames");
    }

    protected static T Shown<T>(string prefab) where T : Component
    {
        // Instantiated prefabs carry the "(Clone)" suffix. When none exists, the Unity bool test
        // on go yields null.
        GameObject go = GameObject.Find(prefab + "(Clone)");
        return go ? go.GetComponent<T>() : null;
    }

    protected static T Field<T>(object target, string name)
    {
        // Public and non-public instance fields are both found. A misspelled name makes GetField
        // return null, and GetValue then throws.
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    protected static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Passing false keeps the child's local transform instead of preserving its world
        // position.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    protected static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }
}
