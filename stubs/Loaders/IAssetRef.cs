// Stand-in for the asset loader's reference to a loaded asset.
namespace Loaders
{
    public interface IAssetRef
    {
        bool unloadFlag { get; set; }
    }
}
