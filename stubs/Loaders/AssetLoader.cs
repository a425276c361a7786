// Stand-in for the game's asset-bundle loader: a bundle in the writable bundle folder gives, a frame later, an inactive object named after the asset; a missing one gives null.
using System;
using System.Collections;
using System.IO;
using AssetBundleBuilder;
using Common;
using UnityCommon;
using UnityEngine;

namespace Loaders
{
    public class AssetLoader : SharedSingletonBehaviour<AssetLoader>
    {
        class AssetRef : IAssetRef
        {
            public bool unloadFlag { get; set; }
        }

        static public void LoadAssetAsGameObject(object[] args, string abname, string assetName, bool async, int refCount,
            Action<object[], GameObject, IAssetRef> onLoaded, Action<object[]> onFailed, eABLoadPriority priority)
        {
            Instance.StartCoroutine(Load(abname, assetName, (go, assetRef) => onLoaded(args, go, assetRef)));
        }

        static public void LoadAsset<T>(object[] args, string abname, string assetName, bool async, int refCount,
            Action<object[], T, IAssetRef> onLoaded, Action<object[]> onFailed, eABLoadPriority priority) where T : UnityEngine.Object
        {
            Instance.StartCoroutine(Load(abname, assetName, (go, assetRef) => onLoaded(args, go as T, assetRef)));
        }

        static public void LoadAssetList<T>(object[] args, string abname, bool async, Action<object[], T[], IAssetRef> onLoaded) where T : UnityEngine.Object
        {
            Instance.StartCoroutine(Load(abname, null, (go, assetRef) => onLoaded(args, go == null ? null : new T[] { go as T }, assetRef)));
        }

        static IEnumerator Load(string abname, string assetName, Action<GameObject, IAssetRef> done)
        {
            yield return null;
            GameObject go = null;
            if (File.Exists(Path.Combine(GamePath.WritableAssetBundlePath, abname)))
            {
                go = new GameObject(assetName ?? Path.GetFileNameWithoutExtension(abname));
                go.SetActive(false);
            }
            Debug.LogFormat("AssetLoader {0} {1}: {2}", abname, assetName, go != null ? "loaded" : "missing");
            done(go, new AssetRef { unloadFlag = true });
        }
    }
}
