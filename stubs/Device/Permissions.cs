// Stand-in for the phone's permission prompts: the permissions that HRMS_DENIED_PERMISSIONS names
// (a comma list such as Camera) are denied, the rest are granted.
namespace Microsoft.Maui.ApplicationModel;

public static class Permissions
{
    public static Task<PermissionStatus> RequestAsync<TPermission>()
    {
        var denied = (Environment.GetEnvironmentVariable("HRMS_DENIED_PERMISSIONS") ?? "").Split(',', StringSplitOptions.TrimEntries);
        return Task.FromResult(denied.Contains(typeof(TPermission).Name) ? PermissionStatus.Denied : PermissionStatus.Granted);
    }

    public class Camera
    {
    }

    public class LocationWhenInUse
    {
    }
}
