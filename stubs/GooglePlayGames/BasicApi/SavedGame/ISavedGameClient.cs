// Stand-in for the Google Play Games plugin's saved games (GooglePlayGames.BasicApi.SavedGame); src/ only names the namespace.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
    }
}
