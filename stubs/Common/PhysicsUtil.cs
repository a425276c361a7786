// Stand-in for the engine physics queries: the ground and the walls are the grid map's cells.
using UnityEngine;
using AStarPathFinder;

namespace Common
{
    static public class PhysicsUtil
    {
        /// <summary>
        /// Puts y on the grid map's ground; off the grid the point is kept.
        /// </summary>
        static public Vector3 GetTerrainPosition(Vector3 pos)
        {
            GridMap.Instance.DetectGround(pos.x, pos.z, ref pos.y);
            return pos;
        }

        /// <summary>
        /// Walks from from toward to in steps, keeping radius ahead of each point on walkable
        /// cells; result is the last point reached, on the ground. True when to is reached.
        /// </summary>
        static public bool IsTwoPointConnected(Vector3 from, Vector3 to, out Vector3 result, float step, float radius)
        {
            Vector3 delta = to - from;
            delta.y = 0;
            float length = Mathf.Sqrt(delta.x * delta.x + delta.z * delta.z);
            Vector3 dir = delta.normalized;
            result = from;
            for (int i = 0; ; i++)
            {
                float t = Mathf.Min(i * step, length);
                Vector3 p = from + dir * t;
                Vector3 ahead = p + dir * radius;
                float height;
                if (!GridMap.Instance.GetNodeHeight((int)ahead.x, (int)ahead.z, out height))
                    return false;
                result = GetTerrainPosition(p);
                if (t >= length)
                    return true;
            }
        }
    }
}
