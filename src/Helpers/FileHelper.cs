/*
 * File helpers: one empties a folder, and one writes bytes after creating the target's folder.
 */
using System.Collections;
using System.IO;

namespace Helpers
{
    public class FileHelper
    {
        // Leaves the folder empty (created if it was missing).
        static public IEnumerator CleanupDirectory(string path)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            yield break;
        }

        static public void SaveBytes(string path, byte[] bytes)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
        }
    }
}
