namespace AppModel
{
    /// <summary>
    /// The level being played: its metadata, the pre-game bonuses and the values the board and the
    /// views share while it runs.
    /// </summary>
    public static class LevelModel
    {
        public static LevelMetadata Metadata { get; set; }

        public static ActivatedBonuses Bonuses { get; set; }

        public static float ControllerTimeLeft { get; set; }

        public static float ViewTimeLeft { get; set; }

        public static float StartLevelTime { get; set; }

        public static bool GameIsEnding { get; set; }

        public static int PopcornsOnFieldCount { get; set; }

        public static int TimeBonusesCountAtScene { get; set; }

        static LevelModel()
        {
            Bonuses = new ActivatedBonuses();
        }

        /// <summary>
        /// Sets the time left both for the game-state controller and for the view.
        /// </summary>
        public static float TimeLeft
        {
            set
            {
                ControllerTimeLeft = value;
                ViewTimeLeft = value;
            }
        }
    }
}
