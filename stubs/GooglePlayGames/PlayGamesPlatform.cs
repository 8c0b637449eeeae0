// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): the engine stand-in's local social platform under the Play Games name.
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance = null;
        private PlayGamesClientConfiguration configuration;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance.configuration = configuration;
        }

        // Makes Play Games the platform Social signs in and reports through.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGames: activated");
            }
            return Instance;
        }

        // A fresh one-time code for the signed-in player, when the configuration asks for one.
        public string GetServerAuthCode()
        {
            if (!localUser.authenticated || !configuration.IsRequestingAuthCode)
            {
                return null;
            }
            return System.Guid.NewGuid().ToString("N");
        }

        public void SignOut()
        {
            ((LocalUser)localUser).authenticated = false;
            if (DebugLogEnabled)
            {
                Debug.Log("PlayGames: signed out");
            }
        }
    }

    public interface TokenClient
    {
    }
}
