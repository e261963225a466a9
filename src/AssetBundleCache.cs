/*
 * Keeps one shared registry of Unity asset bundles. Each bundle is read from a Bundles folder
 * under the persistent data path, either directly or after a coroutine downloads the missing file
 * from a base URL. Both load paths store a bundle under its name plus the version constant and add
 * the same key to the loaded set, so lookups, unloads and the progress ratio all use that key. Set
 * the alternative postfix before loading, since it is part of both the file path and the download
 * URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;


public class AssetBundleCache
{
    /// <summary>
    /// Appended to each bundle name to form its key, so a bundle named "ui" is stored as "ui1".
    /// </summary>
    private const int BundleVersion = 1;

    private static AssetBundleCache instance;
    private Dictionary<string, AssetBundleCache.BundleEntry> bundles = new Dictionary<string, AssetBundleCache.BundleEntry>();
    private HashSet<string> loadedBundles = new HashSet<string>();
    private string altPostfix;


    private AssetBundleCache()
    {
    }

    public static AssetBundleCache Instance
    {
        get
        {
            if (AssetBundleCache.instance == null)
            {
                AssetBundleCache.instance = new AssetBundleCache();
            }
            return AssetBundleCache.instance;
        }
    }

    public string AltPostfix
    {
        set
        {
            this.altPostfix = value;
        }
    }

    public void LoadBundleFromUrl(string _name, string _url, MonoBehaviour _mono)
    {
        _mono.StartCoroutine(this.LoadBundleCoroutine(_name, _url));
    }

    public void LoadBundle(string _name)
    {
        this.LoadBundleFromDisk(_name);
    }

    /// <summary>
    /// Both collections always change together, so this is 1 once anything is loaded; with no
    /// bundles it divides 0 by 0 and returns NaN.
    /// </summary>
    public float GetLoadedRatio()
    {
        return ((float)this.loadedBundles.Count / (float)this.bundles.Count);
    }

    public UnityEngine.Object LoadObject(string _bundleName, string _objName)
    {
        string key = _bundleName + BundleVersion;
        AssetBundleCache.BundleEntry entry;
        if (!this.bundles.TryGetValue(key, out entry))
        {
            return null;
        }
        // The object name goes through Helpers.md0011 before the lookup inside the bundle.
        return entry.Bundle.Load(Helpers.md0011(_objName));
    }


    private void LoadBundleFromDisk(string _bundleName)
    {
        string path = Helpers.PersistentDataFolder() + "/Data/Bundles/" + _bundleName + this.altPostfix;
        string key = _bundleName + BundleVersion;
        // A name that is already cached is skipped, so a repeat call neither reopens the file nor
        // throws on the duplicate key.
        if (!this.bundles.ContainsKey(key))
        {
            AssetBundle assetBundle = AssetBundle.CreateFromFile(path);
            AssetBundleCache.BundleEntry entry = new AssetBundleCache.BundleEntry(path, BundleVersion);
            entry.Bundle = assetBundle;
            this.bundles.Add(key, entry);
            this.loadedBundles.Add(key);
        }
    }

    private IEnumerator LoadBundleCoroutine(string _bundleName, string _baseUrl)
    {
        // Waits one frame at a time until the persistent data folder exists.
        while (!Directory.Exists(Helpers.PersistentDataFolder() + "/"))
        {
            yield return 1;
        }
        string path = Helpers.PersistentDataFolder() + "/Data/Bundles/" + _bundleName + this.altPostfix;
        // Retries once per frame until the file is present, including after a failed download;
        // with an empty base URL nothing is fetched, so the loop ends only if the file appears
        // some other way.
        while (!File.Exists(path))
        {
            if (!string.IsNullOrEmpty(_baseUrl))
            {
                string url = _baseUrl + _bundleName + this.altPostfix;
                WWW www = new WWW(url);
                {
                    using (www)
                    {
                        yield return www;
                        if (www.error != null)
                        {
                            Log.Out("Failed to download AssetBundle: " + _bundleName + ": errorMsg=" + www.error);
                        }
                        else
                        {
                            FileInfo fileInfo = new FileInfo(path);
                            // Creates the Bundles folder on the first download so that OpenWrite
                            // has a directory to write into.
                            if (!fileInfo.Directory.Exists)
                            {
                                fileInfo.Directory.Create();
                            }
                            using (FileStream fileStream = fileInfo.OpenWrite())
                            {
                                fileStream.Write(www.bytes, 0, www.bytes.Length);
                            }
                        }
                    }
                }
            }
            yield return 0;
        }
        string key = _bundleName + BundleVersion;
        // Checked again here because another load of the same name may have cached it during the
        // waits.
        if (!this.bundles.ContainsKey(key))
        {
            AssetBundle assetBundle = AssetBundle.CreateFromFile(path);
            AssetBundleCache.BundleEntry entry = new AssetBundleCache.BundleEntry(path, BundleVersion);
            entry.Bundle = assetBundle;
            entry.Version = 0;
            this.bundles.Add(key, entry);
            this.loadedBundles.Add(key);
        }
        yield break;
    }

    public void UnloadBundle(string _name)
    {
        string key = _name + BundleVersion;
        AssetBundleCache.BundleEntry entry;
        if (this.bundles.TryGetValue(key, out entry))
        {
            // Unload(true) also destroys objects already loaded from the bundle.
            entry.Bundle.Unload(true);
            entry.Bundle = null;
            this.bundles.Remove(key);
            this.loadedBundles.Remove(key);
        }
    }

    public void UnloadAll()
    {
        // Only entry fields change inside the loop, and the dictionary is cleared afterwards, so
        // enumerating its keys stays valid.
        foreach (string current in this.bundles.Keys)
        {
            this.bundles[current].Bundle.Unload(true);
            this.bundles[current].Bundle = null;
        }
        this.bundles.Clear();
        this.loadedBundles.Clear();
    }

    private class BundleEntry
    {
        public AssetBundle Bundle;
        public int Version;
        public string Url;

        public BundleEntry(string _url, int _version)
        {
            this.Url = _url;
            this.Version = _version;
        }
    }
}
