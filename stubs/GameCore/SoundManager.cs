// Stand-in for the game's sound manager: holds the data source it is given.
using UnityEngine;

namespace GameCore
{
    public class SoundManager
    {
        static public readonly SoundManager Instance = new SoundManager();
        public SoundDataModel dataSource;

        public void SetAssetDataSource(SoundDataModel model)
        {
            Debug.Log("SoundManager.SetAssetDataSource");
            dataSource = model;
        }
    }
}
