/*
 * Declares the internal platform contract the Play Games client uses. It creates a token client,
 * builds a native platform configuration from the client settings, fetches player stats and sets
 * where popups appear. Stats and popup calls take a raw native API client handle as an IntPtr.
 */
namespace GooglePlayGames
{
    using Com.Google.Android.Gms.Common.Api;
    using Com.Google.Android.Gms.Games.Stats;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.BasicApi.Achievements;
    using GooglePlayGames.BasicApi.Events;
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.BasicApi.SavedGame;
    using GooglePlayGames.Native;
    using GooglePlayGames.Native.Cwrapper;
    using GooglePlayGames.Native.PInvoke;
    using System;

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);

        /// <summary>
        /// Returns nothing and hands its status code and stats to the callback instead.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);

        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
