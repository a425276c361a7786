// Stands in for the Unity engine's Texture2D: a texture that GUI.DrawTexture is given.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }
}
