/*
 * Shared compile-time tuning values for lives, moves, timers, board size, scene names and time
 * formatting.
 */
namespace ValviNia
{
    public static class Constants
    {
        public const float FIRST_LEVEL_EXP = 2000;
        public const int MAX_LIVES = 5;
        public const int SECONDS_FOR_LIFE = 1800;//60 * 30;
        public const int SUPER_LONG_COUNT = 5;
        public const int LONG_COUNT = 4;
        public const int START_MOVES = 35;
        public const float START_SECONDS = 60;
        public const int MULTIPLIER_AFTER_RESET = 20;
        public const float CELL_SIZE = 0.9f;
        /// <summary>
        /// FIELD_WIDTH 7 and FIELD_HEIGHT 8 give a board of 56 cells.
        /// </summary>
        public const int FIELD_WIDTH = 7;
        public const int FIELD_HEIGHT = 8;
        public const string MAIN_SCENE = "Main";
        public const string CHEATS_SCENE = "Cheats";
        /// <summary>
        /// Custom .NET date format: four-digit year, two-digit month and day, then 24-hour time
        /// with seconds.
        /// </summary>
        public const string TIME_PATTERN = "yyyy.MM.dd HH:mm:ss";
        public const int LEVEL_CAP = 50;
    }
}
