// A stand-in for the Google Play Games plugin's platform, not the real one: sign-in comes from
// the engine stand-in's Social, leaderboards have no UI (the last one asked for is recorded),
// saved games are kept in files (see SavedGame.cs).
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        private readonly ISavedGameClient savedGame = new FileSavedGameClient();

        private PlayGamesPlatform()
        {
        }

        // Never null, even before InitializeInstance or Activate.
        public static PlayGamesPlatform Instance
        {
            get { return instance; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            return instance;
        }

        // The leaderboard last asked for: "" for all of them, null while none was asked for.
        public string ShownLeaderboard { get; private set; }

        public void ShowLeaderboardUI()
        {
            ShownLeaderboard = "";
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShownLeaderboard = leaderboardId;
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }
    }
}
