// Stand-in for the game's hot-update manager (a server): both reinstalls clean the writable bundle folder.
using System.Collections;
using Common;
using Helpers;
using UnityEngine;

namespace UpdateSystem
{
    public class UpdateManager
    {
        static public readonly UpdateManager Instance = new UpdateManager();

        public IEnumerator FullReInstall()
        {
            Debug.Log("UpdateManager.FullReInstall");
            return FileHelper.CleanupDirectory(GamePath.WritableAssetBundlePath);
        }

        public IEnumerator PartialReInstall()
        {
            Debug.Log("UpdateManager.PartialReInstall");
            return FileHelper.CleanupDirectory(GamePath.WritableAssetBundlePath);
        }
    }
}
