namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Interface for the result of a request to load a player's stats.
    /// </summary>
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
        /// <summary>
        /// Returns the PlayerStats of the player associated with this result. If the result is not success, this method will throw an exception instead.
        /// </summary>
        /// <value>The PlayerStats of the player.</value>
		PlayerStats getPlayerStats ();
	}
}
