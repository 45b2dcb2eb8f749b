// A stand-in for the Google Play Games plugin's client configuration, not the real one:
// the builder takes the calls the game makes and the configuration holds nothing.
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public Builder RequireGooglePlus()
            {
                return this;
            }

            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
