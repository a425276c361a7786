using System.IO;
using UnityEngine;

namespace Common
{
    public class GamePath
    {
        const string AssetBundleFolder = "bundles";

        static public string StreamingAssetsURL
        {
            get { return "file://" + Application.streamingAssetsPath + "/"; }
        }

        static public string StreamingAssetsAssetBundleURL
        {
            get { return StreamingAssetsURL + AssetBundleFolder + "/"; }
        }

        static public string WritablePath
        {
            get { return Application.persistentDataPath; }
        }

        static public string WritableAssetBundlePath
        {
            // Joined with Path.Combine, unlike the URL properties, which join with '/'.
            get { return Path.Combine(WritablePath, AssetBundleFolder); }
        }
    }
}
