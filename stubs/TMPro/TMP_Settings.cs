// Stand-in for TextMesh Pro's settings asset: records the bundle and asset it was created from.
using UnityEngine;

namespace TMPro
{
    public class TMP_Settings
    {
        static public TMP_Settings instance;
        public string bundle;
        public string asset;

        static public TMP_Settings CreateInstanceFromAssetBundle(string bundle, string asset)
        {
            Debug.LogFormat("TMP_Settings.CreateInstanceFromAssetBundle {0} {1}", bundle, asset);
            instance = new TMP_Settings { bundle = bundle, asset = asset };
            return instance;
        }
    }
}
