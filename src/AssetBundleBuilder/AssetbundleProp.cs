/*
 * One parsed preload entry: asset kind, bundle and asset names, boot root and sibling index.
 */
namespace AssetBundleBuilder
{
    public class AssetbundleProp
    {
        public enum eType
        {
            GameObject,
            ObjectArray,
            Object,
        }

        public eType type;
        public string abname;
        public string assetName;
        public string bootRoot;
        public int siblingIndex;
    }
}
