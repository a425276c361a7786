using UnityEngine;
using UnityEngine.AI;

namespace AStarPathFinder
{
    /// <summary>
    /// A NavMesh path with the corner being followed.
    /// </summary>
    public class NavMeshPathEx
    {
        public NavMeshPath Path = new NavMeshPath();
        public Vector3[] Corners = new Vector3[0];
        public int CornerIndex;

        /// <summary>
        /// Takes the corners of Path and starts again from the first one.
        /// </summary>
        public void ResetPath()
        {
            Corners = Path.corners;
            CornerIndex = 0;
        }
    }
}
