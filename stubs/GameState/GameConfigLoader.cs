// Stand-in for the game's config-table loader: records what it was asked to preload.
namespace GameState
{
    using System.Collections.Generic;

    public class GameConfigLoader
    {
        static public List<string> Preloaded = new List<string>();

        static public void PreloadGameConfig()
        {
            Preloaded.Add("GameConfig");
        }

        static public void PreloadDeviceLayoutConfig(string name, string folder, float width, float height)
        {
            Preloaded.Add(string.Format("DeviceLayout {0} {1} {2}x{3}", name, folder, width, height));
        }
    }
}
