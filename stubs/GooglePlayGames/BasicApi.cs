// Stand-in for the Google Play Games plugin's BasicApi (GooglePlayGames.BasicApi.*): the configuration and the types the plugin fragments in src name.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool IsRequestingAuthCode { get; private set; }

        public class Builder
        {
            private PlayGamesClientConfiguration configuration;

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                configuration.IsRequestingAuthCode = true;
                return this;
            }

            // Saved games are the cloud save stand-in's part; nothing to keep here.
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return configuration;
            }
        }
    }

    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

// Only imported by src/GooglePlayGames; a type makes the namespace exist.
namespace GooglePlayGames.BasicApi.Achievements
{
    public interface IAchievementsClient
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
    }
}
