/*
 * Declares loading player stats through an API client, optionally forcing a reload, which returns
 * a pending result.
 */
namespace Com.Google.Android.Gms.Games.Stats
{

    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);
    }
}
