/*
 * Parses the installed preload file into two lists, important and general, with one
 * AssetbundleProp for each usable line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;

namespace AssetBundleBuilder
{
    public class AssetbundleProperty
    {
        public List<AssetbundleProp> ImportentAssetBundlePreloadList = new List<AssetbundleProp>();
        public List<AssetbundleProp> GeneralAssetBundlePreloadList = new List<AssetbundleProp>();

        // Reads the installed preload lists, one entry a line:
        // important|general,type,abname,assetName,bootRoot,siblingIndex
        public void StartupApplication()
        {
            // Cleared first, so a second call replaces the lists instead of adding to them.
            ImportentAssetBundlePreloadList.Clear();
            GeneralAssetBundlePreloadList.Clear();
            // File.ReadAllLines throws when the file has not been installed yet.
            foreach (string line in File.ReadAllLines(Path.Combine(GamePath.WritablePath, "config/lookup/preload_lists.bytes")))
            {
                string[] f = line.Split(',');
                // Lines with fewer than six comma fields, such as blank lines, are skipped; fields
                // past the sixth are ignored.
                if (f.Length < 6)
                    continue;
                // Any first field other than "important", including a misspelling, puts the entry
                // in the general list.
                var prop = new AssetbundleProp();
                // An unknown type name or a non-numeric sibling index throws, which stops the
                // parse and leaves the lists partly filled.
                prop.type = (AssetbundleProp.eType)Enum.Parse(typeof(AssetbundleProp.eType), f[1].Trim());
                prop.abname = f[2].Trim();
                prop.assetName = f[3].Trim();
                prop.bootRoot = f[4].Trim();
                prop.siblingIndex = int.Parse(f[5]);
                (f[0].Trim() == "important" ? ImportentAssetBundlePreloadList : GeneralAssetBundlePreloadList).Add(prop);
            }
        }
    }
}
