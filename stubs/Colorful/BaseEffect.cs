// Stand-in for the Colorful image effects' base: an effect component on a camera.
using UnityEngine;
using UnityCommon;

namespace Colorful
{
    public class BaseEffect : MonoBehaviour, IBehaviorErrorGuard
    {
        /// <summary>
        /// True when the effect cannot run on this device; set by whoever sets the effect up.
        /// </summary>
        public bool hasError { get; set; }
    }
}
