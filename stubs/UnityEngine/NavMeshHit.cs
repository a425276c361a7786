// Stands in for the Unity engine's NavMeshHit: where a navigation mesh query landed.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }
}
