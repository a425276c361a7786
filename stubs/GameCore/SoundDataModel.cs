// Stand-in for the game's sound data tables.
namespace GameCore
{
    public class SoundDataModel
    {
    }
}
