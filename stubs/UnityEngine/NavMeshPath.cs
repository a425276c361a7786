// Stands in for the Unity engine's NavMeshPath: the corners and status of a calculated path.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete, PathPartial, PathInvalid
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];

        public NavMeshPathStatus status { get; internal set; }
        public Vector3[] corners => (Vector3[])points.Clone();
    }
}
