/*
 * Holds the blocks game's scene, screen, save-file and sound names and its grid dimensions as
 * compile-time constants.
 */
namespace Dravatia.Blocks
{
    public static class Constants
    {
        /// <summary>
        /// BlocksScene registers its builder under this name.
        /// </summary>
        public const string SceneGame = "Game";
        public const string SceneLobby = "Lobby";
        public const string ScreenGameOver = "GameOver";
        public const string SavedFileName = "blocks.json";

        public const string SfxVictory = "victory";
        public const string SfxDrop = "drop";
        public const string SfxSnapBack = "snap_back";
        public const string SfxLineComplete = "line_complete";
        public const string SfxObtainCrown = "obtain_crown";
        public const string SfxEndScore = "end_score";
        public const string SfxNewHighScore = "new_high_score";
        public const string SfxButtonRotate = "button_rotate";
        public const string SfxBlockRotate = "block_rotate";

        /// <summary>
        /// 8 cells of 60 make the 480 square that BlocksScene's 514×524 grid object surrounds.
        /// </summary>
        public const int GridSize = 8;
        public const float GridCellSize = 60f;
        public const int GridLineScore = 10;
    }
}
