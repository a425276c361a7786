// Stand-in for the game's teleport table: links between scenes held in memory.
using System.Collections.Generic;
using System.Linq;

namespace AStarPathFinder
{
    public class TeleportModel
    {
        List<(int id, int fromScene, int toScene)> links = new List<(int, int, int)>();

        public void InitData()
        {
            links.Clear();
        }

        public void AddLink(int id, int fromScene, int toScene)
        {
            links.Add((id, fromScene, toScene));
        }

        /// <summary>
        /// The ids of the links from one scene to the other, in the order they were added.
        /// </summary>
        public int[] FindTeleport(int fromScene, int toScene, int targetX, int targetY)
        {
            return links.Where(l => l.fromScene == fromScene && l.toScene == toScene).Select(l => l.id).ToArray();
        }
    }
}
