using System.Globalization;

namespace HRMSMobAapp.Tests;

public class PunchTests : IClassFixture<ApiServer>
{
    static readonly string[] SignIn = ["EmailEntry=asha", "PasswordEntry=Asha@123", "tap btnLogin"];
    readonly ApiServer _api;
    readonly string _photo = Path.GetTempFileName();

    public PunchTests(ApiServer api)
    {
        _api = api;
        // Clears any session an earlier test sharing this fixture left behind.
        _api.Forget();
        // Any nonempty content passes the server's check that the photo has bytes.
        File.WriteAllBytes(_photo, [0xFF, 0xD8, 0xFF, 0xE0]);
        Environment.SetEnvironmentVariable("HRMS_CAMERA_PHOTO", _photo);
        Environment.SetEnvironmentVariable("HRMS_LOCATION", "18.5204,73.8567");
        Environment.SetEnvironmentVariable("HRMS_DENIED_PERMISSIONS", null);
    }

    static string[] Alerts(string shown) => shown.Split('\n').Where(line => line.StartsWith("Alert: ")).ToArray();

    // A phone whose culture writes a decimal comma still sends the position in invariant culture.
    [Fact]
    public void PunchButtonPunchesInThenOut()
    {
        // German culture writes 18.5204 as "18,5204", which the server's invariant parse rejects
        // with 400, so both punches succeed only if the app sends invariant text.
        CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
        string shown;
        try
        {
            shown = PhoneSession.Run([.. SignIn, "tap btnPunch", "OK", "tap btnPunch", "OK"]);
        }
        finally
        {
            // Reset in finally so later tests, on new threads, get the default culture even if the
            // run throws.
            CultureInfo.DefaultThreadCurrentCulture = null;
        }
        Assert.Equal(["Alert: Attendance: Punch-In recorded successfully. [OK]", "Alert: Attendance: Punch-Out recorded successfully. [OK]"], Alerts(shown));
    }

    [Fact]
    public void FailedPunchSaysWhyAndTheNextTapRepeatsIt()
    {
        // Steps is lazy: each environment change runs only when the phone reads the line after it,
        // so it applies to the tap that follows.
        IEnumerable<string> Steps()
        {
            foreach (var line in SignIn)
                yield return line;
            Environment.SetEnvironmentVariable("HRMS_DENIED_PERMISSIONS", "Camera");
            yield return "tap btnPunch";
            yield return "OK";
            Environment.SetEnvironmentVariable("HRMS_DENIED_PERMISSIONS", null);
            Environment.SetEnvironmentVariable("HRMS_CAMERA_PHOTO", null);
            yield return "tap btnPunch";
            yield return "OK";
            // An empty temp file: the photo reaches the server with no bytes, it answers 400, and
            // the alert shows that as an error.
            Environment.SetEnvironmentVariable("HRMS_CAMERA_PHOTO", Path.GetTempFileName());
            yield return "tap btnPunch";
            yield return "OK";
            Environment.SetEnvironmentVariable("HRMS_CAMERA_PHOTO", _photo);
            Environment.SetEnvironmentVariable("HRMS_LOCATION", null);
            yield return "tap btnPunch";
            yield return "OK";
            Environment.SetEnvironmentVariable("HRMS_LOCATION", "18.5204,73.8567");
            yield return "tap btnPunch";
            yield return "OK";
            // With the stored employee code gone the next tap alerts about missing user data;
            // input ends there, so that alert stays unanswered.
            _api.Remove("EmpCode");
            yield return "tap btnPunch";
        }

        // The fifth tap still reads Punch-In, so none of the failed taps before it counted as a
        // punch.
        Assert.Equal([
            "Alert: Attendance: Camera and Location permissions are required. [OK]",
            "Alert: Attendance: No photo taken. [OK]",
            "Alert: Attendance: Error: Response status code does not indicate success: 400 (Bad Request). [OK]",
            "Alert: Attendance: Unable to get location. [OK]",
            "Alert: Attendance: Punch-In recorded successfully. [OK]",
            "Alert: Attendance: Missing user data. Please login again. [OK]"], Alerts(PhoneSession.Run(Steps())));
    }
}
