// Stand-in for the game's asset-bundle cache: StartLoading reports its four stages as INSTALL_ONPROGRESS, one a frame.
using System.Collections;
using System.IO;
using Common;
using GameCore;
using UnityEngine;

namespace AssetBundleBuilder
{
    public class AssetBundleCacheManager
    {
        // Null (failure) when no bundle folder was installed.
        static public IEnumerator StartLoading()
        {
            if (!Directory.Exists(GamePath.WritableAssetBundlePath))
                return null;
            return Stages();
        }

        static IEnumerator Stages()
        {
            for (int stage = 1; stage <= 4; stage++)
            {
                yield return null;
                Debug.Log("AssetBundleCacheManager stage " + stage);
                MsgDispatcher.SendMessage(GlobalEventType.INSTALL_ONPROGRESS, stage, 4);
            }
        }
    }
}
