// Stands in for the Unity engine's Scene: a scene's name and whether it is loaded.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    internal Scene(string name, bool isLoaded)
    {
        this.name = name;
        this.isLoaded = isLoaded;
    }

    public string name { get; }
    public bool isLoaded { get; }
    public bool IsValid() => isLoaded;
}
