namespace Com.Google.Android.Gms.Games.Stats
{
    using Com.Google.Android.Gms.Common.Api;

    /// <summary>
    /// A interface to Google Play game statistics.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// Loads the player's aggregated statistics. Returned statistics are
        /// suitable for estimating the likelihood that the player will spend
        /// money in the future, and for comparing aggregated player statistics
        /// over time and between games.
        /// <para />
        /// 
        /// Requires the Games.API and Games.SCOPE_GAMES scopes. Also, the caller
        /// must request either the Pay or Analytics OAuth2
        /// scopes ({@link com.google.android.gms.common.Scopes#GAMES_PAY} or
        /// {@link com.google.android.gms.common.Scopes#GAMES_ANALYTICS})
        /// when connecting to Google Sign-In.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(
            GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }

    /// <summary>
    /// Extends Result, so a caller gets getStatus and getPlayerStats from the same object and can
    /// check the status before reading the stats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }
}
