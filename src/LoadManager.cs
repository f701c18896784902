using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using AssetBundles;

/// <summary>
/// Loads the bundles from the cache that AssetBundleUpdate fills, and hands out their assets.
/// </summary>
public class LoadManager : MonoBehaviour
{
    private static LoadManager instance;
    private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public static LoadManager Instance
    {
        get
        {
            if (!instance)
            {
                GameObject go = new GameObject("LoadManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<LoadManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Forgets the bundles loaded before, so the next loads read the cache as it is now.
    /// </summary>
    public void Init()
    {
        foreach (AssetBundle bundle in bundles.Values)
        {
            bundle.Unload(false);
        }
        bundles.Clear();
    }

    public static void LoadAssetBundle(string[] names, string key, Action<string, float> onProgress, Action<string, AssetBundle> onLoad, Action<string, string[]> onComplete)
    {
        for (int i = 0; i < names.Length; i++)
        {
            AssetBundle bundle;
            if (!bundles.TryGetValue(names[i], out bundle))
            {
                bundle = AssetBundle.LoadFromFile(Path.Combine(AssetBundleUpdate.CachePath, names[i]));
                if (bundle != null)
                    bundles[names[i]] = bundle;
            }
            if (onLoad != null)
                onLoad(names[i], bundle);
            if (onProgress != null)
                onProgress(key, (i + 1f) / names.Length);
        }
        if (onComplete != null)
            onComplete(key, names);
    }

    /// <summary>
    /// The asset from a loaded bundle, or null.
    /// </summary>
    public static T GetBundleAsset<T>(string bundleName, string assetName) where T : UnityEngine.Object
    {
        AssetBundle bundle;
        return bundles.TryGetValue(bundleName, out bundle) ? bundle.LoadAsset<T>(assetName) : null;
    }
}
