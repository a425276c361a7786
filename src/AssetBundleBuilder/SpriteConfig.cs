/*
 * Loads name=bundle text files into SpriteData, one file for the atlas and one for animation. Each
 * read replaces the earlier data; only the atlas data has a getter.
 */
using System.IO;

namespace AssetBundleBuilder
{
    public class SpriteConfig
    {
        SpriteData mSpriteData;
        SpriteData mAnimationData;

        public void ReadSpriteAtlas(string root, string path)
        {
            mSpriteData = Read(Path.Combine(root, path));
        }

        public void ReadSpriteAnimation(string root, string path)
        {
            mAnimationData = Read(Path.Combine(root, path));
        }

        public SpriteData GetSpriteData()
        {
            return mSpriteData;
        }

        // One "name=bundle" a line; each bundle is listed once in Assetbundles.
        static SpriteData Read(string file)
        {
            var data = new SpriteData();
            foreach (string line in File.ReadAllLines(file))
            {
                // Lines with no '=' or with '=' first (an empty name) are skipped. Everything
                // after the first '=' is the bundle.
                int i = line.IndexOf('=');
                if (i <= 0)
                    continue;
                string bundle = line.Substring(i + 1).Trim();
                // The linear search keeps bundles in order of first appearance. For example, a=x,
                // b=y, c=x gives Assetbundles [x, y] and indexes 0, 1, 0.
                int index = data.Assetbundles.IndexOf(bundle);
                if (index < 0)
                {
                    index = data.Assetbundles.Count;
                    data.Assetbundles.Add(bundle);
                }
                // A repeated sprite name keeps the index from its last line.
                data.SpriteIndex[line.Substring(0, i).Trim()] = index;
            }
            return data;
        }
    }
}
