/*
 * Checks the status converter, the Pacific-to-India time conversion and ServiceHelper.
 */
using HRMSMobAapp.Helpers;
using Microsoft.Maui.Graphics;

namespace HRMSMobAapp.Tests;

public class HelperTests
{
    [Fact]
    public void StatusToColorMatchesExactStatusesOnly()
    {
        var converter = new StatusToColorConverter();
        Assert.Equal(Colors.Orange, converter.Convert("Approval Pending", typeof(Color), null, null));
        // Matching is case-sensitive: lowercase "approved" gets the default black, as null does.
        Assert.Equal(Colors.Black, converter.Convert("approved", typeof(Color), null, null));
        Assert.Equal(Colors.Black, converter.Convert(null, typeof(Color), null, null));
    }

    [Fact]
    public void PacificTimeBecomesIndiaTimeWithDaylightSaving()
    {
        // July is Pacific daylight time, UTC-7: 09:00 is 16:00 UTC, 21:30 at UTC+5:30; January's
        // UTC-8 gives 22:30.
        Assert.Equal(new DateTime(2026, 7, 1, 21, 30, 0), TimeHelper.ConvertPSTtoIST(new DateTime(2026, 7, 1, 9, 0, 0)));
        Assert.Equal(new DateTime(2026, 1, 1, 22, 30, 0), TimeHelper.ConvertPSTtoIST(new DateTime(2026, 1, 1, 9, 0, 0)));
    }

    [Fact]
    public void ServiceHelperResolvesTheRunningAppsServices()
    {
        // Starts the app on the phone, with no input, before ServiceHelper is asked.
        PhoneSession.Run();
        Assert.IsType<TokenService>(ServiceHelper.GetService<ITokenService>());
    }
}
