// Stands in for the Unity engine's Scene: whether a scene is loaded.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(bool isLoaded) => this.isLoaded = isLoaded;

        public bool isLoaded { get; }
    }
}
