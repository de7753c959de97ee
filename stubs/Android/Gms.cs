// Stand-in for the Play Services Java binding types the game's Gms interfaces name (not the binding's code).
// Result, ResultCallback and Stats_LoadPlayerStatsResult live in src/, which this assembly cannot see.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject { }
}
