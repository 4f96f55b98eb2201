using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable]
public class AssetBundleSmartLoader
{
    [NonSerialized]
    static AssetBundleSmartLoader _instance;
    private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public static AssetBundleSmartLoader Instance()
    {
        if (_instance == null)
        {
            _instance = new AssetBundleSmartLoader();
        }
        return _instance;
    }

    // Gives the bundle that a level needs, loading it once; levels built into the player need none.
    public virtual AssetBundle LoadBundle(string bundle, string level)
    {
        if (bundle == AppConstants.NONE_BUNDLE)
        {
            return null;
        }
        if (!bundles.ContainsKey(bundle))
        {
            bundles[bundle] = AssetBundle.CreateFromFile(Path.Combine(Application.streamingAssetsPath, bundle));
        }
        return bundles[bundle];
    }

    // Unloads every bundle loaded so far; with unloadAllLoadedObjects the objects made from them go too.
    public virtual void CleanDictionary(bool unloadAllLoadedObjects)
    {
        foreach (AssetBundle bundle in bundles.Values)
        {
            bundle.Unload(unloadAllLoadedObjects);
        }
        bundles.Clear();
    }
}
