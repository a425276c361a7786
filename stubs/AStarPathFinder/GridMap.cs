// Stand-in for the game's A* grid map: 1-unit cells from the origin with height, walkability and area, filled by the map loader.
using UnityEngine;

namespace AStarPathFinder
{
    public class GridMap
    {
        static public readonly GridMap Instance = new GridMap();

        public bool UsingHeightMap;
        int width;
        int depth;
        float[] heights = new float[0];
        bool[] walkable = new bool[0];
        int[] areas = new int[0];

        /// <summary>
        /// Starts a new map of width by depth cells: ground 0, not walkable, area 0.
        /// </summary>
        public void Load(int width, int depth)
        {
            this.width = width;
            this.depth = depth;
            heights = new float[width * depth];
            walkable = new bool[width * depth];
            areas = new int[width * depth];
        }

        public void SetCell(int x, int z, float height, bool canWalk, int area)
        {
            heights[z * width + x] = height;
            walkable[z * width + x] = canWalk;
            areas[z * width + x] = area;
        }

        bool Inside(int x, int z)
        {
            return x >= 0 && z >= 0 && x < width && z < depth;
        }

        public bool DetectGround(float x, float z, ref float height)
        {
            if (!Inside((int)x, (int)z))
                return false;
            height = heights[(int)z * width + (int)x];
            return true;
        }

        public bool GetNodeHeight(int x, int z, out float height)
        {
            height = 0;
            if (!Inside(x, z) || !walkable[z * width + x])
                return false;
            height = heights[z * width + x];
            return true;
        }

        public int GetAstarGridArea(Vector3 pos)
        {
            return GetAStarGridArea((int)pos.x, (int)pos.z);
        }

        /// <summary>
        /// -1 off the grid.
        /// </summary>
        public int GetAStarGridArea(int x, int z)
        {
            return Inside(x, z) ? areas[z * width + x] : -1;
        }

        public void transVector3ToIndex(Vector3 pos, out int x, out int z)
        {
            x = (int)pos.x;
            z = (int)pos.z;
        }

        public bool CheckSameArea(Vector3 start, Vector3 end)
        {
            int area = GetAstarGridArea(start);
            return area >= 0 && area == GetAstarGridArea(end);
        }
    }
}
