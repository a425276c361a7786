using System.Collections.Generic;
using Common;

namespace CSGUI
{
    /// <summary>
    /// Holds the DOTweenInfo entries that DOTweenBuilders share by name.
    /// </summary>
    public class SlotPrefabCollection : UnityCommon.SharedSingletonBehaviour<SlotPrefabCollection>
    {
        public List<DOTweenInfo> DOTweenInfos = new List<DOTweenInfo>();

        public DOTweenInfo GetDOTweenInfo(string name)
        {
            return DOTweenInfos.Find(info => info.name == name);
        }
    }
}
