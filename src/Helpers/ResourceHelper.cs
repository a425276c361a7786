using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

namespace Helpers
{
    public class ResourceHelper
    {
        // Unpacks the zip held in bytes into destFolder, then calls onDone with 0, or 1 for a bad archive.
        static public void Unzip(string name, byte[] bytes, string destFolder, Action<float> onProgress, Action<int> onDone)
        {
            int code = 0;
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(bytes)))
                    zip.ExtractToDirectory(destFolder, true);
                if (onProgress != null)
                    onProgress(1f);
            }
            catch (InvalidDataException e)
            {
                Debug.LogErrorFormat("unzip {0}: {1}", name, e.Message);
                code = 1;
            }
            onDone(code);
        }
    }
}
