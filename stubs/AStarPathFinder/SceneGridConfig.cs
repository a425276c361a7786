// Stand-in for the game's per-scene walkable grid: walkable cells by scene name, filled by the map loader.
using System.Collections.Generic;
using UnityEngine;

namespace AStarPathFinder
{
    public class SceneGridConfig
    {
        Dictionary<string, HashSet<(int, int)>> walkable = new Dictionary<string, HashSet<(int, int)>>();

        public void SetWalkable(string sceneName, int x, int z)
        {
            if (!walkable.ContainsKey(sceneName))
                walkable[sceneName] = new HashSet<(int, int)>();
            walkable[sceneName].Add((x, z));
        }

        public bool CanMove(string sceneName, Vector3 pos)
        {
            HashSet<(int, int)> cells;
            return walkable.TryGetValue(sceneName, out cells) && cells.Contains(((int)pos.x, (int)pos.z));
        }

        public void Clear()
        {
            walkable.Clear();
        }
    }
}
