// Stand-in for the asset-bundle loader's priority levels.
namespace AssetBundleBuilder
{
    public enum eABLoadPriority
    {
        eMid,
    }
}
