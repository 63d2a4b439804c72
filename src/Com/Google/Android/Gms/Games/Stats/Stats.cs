using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Defines an interface for interacting with play stats information. Call <code>Com.google.android.gms.Games.getStatsClient()</code> to return an instance of this interface.
    /// </summary>
	public interface Stats
	{
        /// <summary>
        /// The bool asks to reload from the network instead of cached data. Stats arrive through
        /// the returned pending result.
        /// </summary>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
