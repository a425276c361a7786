// Stand-in for the game's player control: the avatar that is alive, if any.
namespace GameLogic
{
    static public class PlayerAvatarControl
    {
        static public PlayerAvatar PlayerAvatar;

        static public bool HasPlayer
        {
            get { return PlayerAvatar != null; }
        }
    }
}
