// Stands in for the Unity engine's GUI: records what DrawTexture draws, with the colour in use.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static List<(Rect position, Color color)> DrawCalls { get; } = new List<(Rect, Color)>();

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null)
                Debug.LogError("DrawTexture: texture is null");
            else
                DrawCalls.Add((position, color));
        }
    }
}
