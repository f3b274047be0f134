/*
 * Static state shared across scenes: the win multiplier, and the mode, which is Classic by
 * default.
 */
namespace ValviNia.Game
{
    public static class GameParameters
    {
        public static int Multiplier;
        public static GameMode Mode = GameMode.Classic;
    }
}
