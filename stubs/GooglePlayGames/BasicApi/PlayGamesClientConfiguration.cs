// Stand-in for the Google Play Games plugin's client configuration (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                // Only the saved-games flag reaches the configuration; the stub's builder offers
                // no other setting.
                return new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
            }
        }
    }
}
