// Stands in for the Unity engine's Texture: the base of textures.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
