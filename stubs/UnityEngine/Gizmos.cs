// Stands in for the Unity engine's Gizmos: records the lines drawn, with the colour in use.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static List<(Vector3 from, Vector3 to, Color color)> Lines { get; } = new List<(Vector3, Vector3, Color)>();

        public static void DrawLine(Vector3 from, Vector3 to) => Lines.Add((from, to, color));
    }
}
