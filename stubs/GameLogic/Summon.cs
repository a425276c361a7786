// Stand-in for the game's summoned unit: a Monster.
namespace GameLogic
{
    public class Summon : Monster
    {
    }
}
