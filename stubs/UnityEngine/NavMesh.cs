// Stands in for the Unity engine's NavMesh: the plane y = 0 with no obstacles.
namespace UnityEngine.AI
{
    /// <summary>
    /// Both queries ignore areaMask here, which Unity uses to limit the areas searched.
    /// </summary>
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            float d = Mathf.Abs(sourcePosition.y);
            bool ok = d <= maxDistance;
            hit = new NavMeshHit
            {
                position = ok ? new Vector3(sourcePosition.x, 0f, sourcePosition.z) : Vector3.positiveInfinity
            };
            return ok;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            bool ok = Mathf.Abs(sourcePosition.y) <= 0.5f && Mathf.Abs(targetPosition.y) <= 0.5f;
            path.status = ok ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
            path.points = ok ? new[] { sourcePosition, targetPosition } : new Vector3[0];
            return ok;
        }
    }
}
