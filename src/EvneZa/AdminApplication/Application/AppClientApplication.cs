/*
 * Checks a signed request: finds the client's secret by app key, requires the timestamp within ten
 * minutes of now, then matches the sign against GetSign over data, secret and timestamp.
 */
using EvneZa.AdminApplication.Extensions;
using EvneZa.AdminApplication.Service.AppClient;
using Jalrano;

namespace EvneZa.AdminApplication.Application;

public class AppClientApplication : IService
{
    private readonly AppClientService appClientService;

    public AppClientApplication(AppClientService appClientService)
    {
        this.appClientService = appClientService;
    }

    public async Task<bool> Verify(string sign,string appKey,string ts,Dictionary<string,object> data)
    {
        var entity = await appClientService.GetKey(appKey);
        if (entity == null)
        {
            throw new ArgumentNullException(nameof(appKey));
        }
        var secret = entity.AppSecret;
        var now = DateTime.Now;
        // A stale or future timestamp fails before any signature work, and the window is inclusive
        // both ways.
        if (!CompareTimestamps(ts, now.DtToUnix(), 10))
        {
            return false;
        }
        var signString = data.GetSign(secret!, ts);
        return sign==signString;
    }
    
    private bool CompareTimestamps(string timestamp1, string timestamp2, int deltaMinutes)
    {
        // Both strings are read as Unix seconds, so non-numeric input throws FormatException; e.g.
        // 1000 against 1600 differs by 600 s, exactly ten minutes, and passes.
        var dateTime1 = DateTimeOffset.FromUnixTimeSeconds(long.Parse(timestamp1)).UtcDateTime;
        var dateTime2 = DateTimeOffset.FromUnixTimeSeconds(long.Parse(timestamp2)).UtcDateTime;

        var timeDifference = dateTime1 - dateTime2;

        var absoluteTimeDifference = timeDifference.Duration();

        var deltaTimeSpan = TimeSpan.FromMinutes(deltaMinutes);
        if (absoluteTimeDifference <= deltaTimeSpan)
        {
            return true;
        }
        return false;
    }
}
