// Stands in for the Unity engine's Texture: the base of textures, with a size.
namespace UnityEngine;

public class Texture : Object
{
    public int width { get; protected set; }
    public int height { get; protected set; }
}
