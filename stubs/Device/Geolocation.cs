// Stand-in for the phone's GPS: the fix is HRMS_LOCATION, "lat,lon" in invariant culture; unset
// means no fix.
using System.Globalization;

namespace Microsoft.Maui.Devices.Sensors;

public static class Geolocation
{
    public static Task<Location> GetLocationAsync(GeolocationRequest request)
    {
        var fix = Environment.GetEnvironmentVariable("HRMS_LOCATION")?.Split(',');
        return Task.FromResult(fix == null ? null
            : new Location(double.Parse(fix[0], CultureInfo.InvariantCulture), double.Parse(fix[1], CultureInfo.InvariantCulture)));
    }
}
