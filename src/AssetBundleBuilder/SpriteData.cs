/*
 * Sprite lookup filled by SpriteConfig, mapping each sprite name to a position in the bundle list.
 */
using System.Collections.Generic;

namespace AssetBundleBuilder
{
    public class SpriteData
    {
        // Sprite name -> index in Assetbundles.
        public Dictionary<string, int> SpriteIndex = new Dictionary<string, int>();
        public List<string> Assetbundles = new List<string>();
    }
}
