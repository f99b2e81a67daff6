namespace HRMSMobAapp.Helpers;

/// <summary>
/// The one base address of the HRMS API; the environment variable HRMS_API_URL replaces the default.
/// </summary>
public static class ApiSettings
{
    public static string BaseUrl => Environment.GetEnvironmentVariable("HRMS_API_URL") ?? "https://api.hrms.example/";
}
