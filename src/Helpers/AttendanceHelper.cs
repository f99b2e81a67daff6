/*
 * Records a punch-in or punch-out by capturing a photo and the device location, then posting both
 * with the employee identifiers as a multipart form. A boolean flag kept in secure storage decides
 * which endpoint is called. The flag is flipped only after the post succeeds, so a failed request
 * leaves the next attempt on the same side. Every outcome, including any exception, comes back to
 * the caller as a message string rather than being thrown.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace HRMSMobAapp.Helpers
{
    public static class AttendanceHelper
    {
        /// <summary>
        /// Key for the toggle in secure storage; the value is written with bool.ToString(), so it
        /// is stored as "True" or "False".
        /// </summary>
        private const string PunchStateKey = "IsPunchInTaken";
        public static async Task<string> TakeAttendanceAsync(string companyId, string branchId, string empCode)
        {
            try
            {
                // Only the branch and employee code are checked here; companyId may be empty and
                // is sent as it is.
                if (string.IsNullOrEmpty(branchId) || string.IsNullOrEmpty(empCode))
                {
                    return "Missing user data. Please login again.";
                }

                // Both permissions are requested before either is checked, so the user sees both
                // prompts even if the camera is refused.
                var cameraStatus = await Permissions.RequestAsync<Permissions.Camera>();
                var locationStatus = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                if (cameraStatus != PermissionStatus.Granted || locationStatus != PermissionStatus.Granted)
                    return "Camera and Location permissions are required.";

                var photo = await MediaPicker.CapturePhotoAsync();
                if (photo == null)
                    return "No photo taken.";

                var location = await Geolocation.GetLocationAsync(new GeolocationRequest
                {
                    DesiredAccuracy = GeolocationAccuracy.Best,
                    Timeout = TimeSpan.FromSeconds(10)
                });
                if (location == null)
                    return "Unable to get location.";

                // False, including a first run with nothing stored yet, means the next action is a
                // punch-in.
                bool punchInState = await GetPunchStateAsync();
                if (!punchInState)
                {
                    await SendPunchInAsync(photo, companyId, branchId, empCode, location);
                    // This line runs only if the post did not throw, because
                    // EnsureSuccessStatusCode raises on a non-2xx reply and control goes to the
                    // catch below.
                    await SavePunchStateAsync(true);
                    return "Punch-In recorded successfully.";
                }
                else
                {
                    await SendPunchOutAsync(photo, companyId, branchId, empCode, location);
                    await SavePunchStateAsync(false);
                    return "Punch-Out recorded successfully.";
                }
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }

        private static async Task<bool> GetPunchStateAsync()
        {
            var valueStr = await SecureStorage.GetAsync(PunchStateKey);
            // A missing or unparseable value fails TryParse and reads as false.
            return bool.TryParse(valueStr, out bool state) && state;
        }
        private static async Task SavePunchStateAsync(bool state)
        {
            await SecureStorage.SetAsync(PunchStateKey, state.ToString());
        }

        private static async Task SendPunchInAsync(FileResult photo, string companyId, string branchId, string empCode, Location location)
        {
            using var stream = await photo.OpenReadAsync();
            using var httpClient = new HttpClient();
            // Coordinates use the invariant culture, so a latitude of 12.5 is sent as "12.5" and
            // not "12,5" on comma-decimal locales.
            var content = new MultipartFormDataContent
            {
                { new StreamContent(stream), "photo", photo.FileName },
                { new StringContent(companyId), "CompanyID" },
                { new StringContent(branchId), "BranchID" },
                { new StringContent(empCode), "EmpCode" },
                { new StringContent(location.Latitude.ToString(CultureInfo.InvariantCulture)), "Latitude" },
                { new StringContent(location.Longitude.ToString(CultureInfo.InvariantCulture)), "Longitude" }
            };
            var response = await httpClient.PostAsync(ApiSettings.BaseUrl + "punchin", content);
            response.EnsureSuccessStatusCode();
        }
        /// <summary>
        /// Builds the same form as SendPunchInAsync; only the endpoint path differs.
        /// </summary>
        private static async Task SendPunchOutAsync(FileResult photo, string companyId, string branchId, string empCode, Location location)
        {
            using var stream = await photo.OpenReadAsync();
            using var httpClient = new HttpClient();
            var content = new MultipartFormDataContent
            {
                { new StreamContent(stream), "photo", photo.FileName },
                { new StringContent(companyId), "CompanyID" },
                { new StringContent(branchId), "BranchID" },
                { new StringContent(empCode), "EmpCode" },
                { new StringContent(location.Latitude.ToString(CultureInfo.InvariantCulture)), "Latitude" },
                { new StringContent(location.Longitude.ToString(CultureInfo.InvariantCulture)), "Longitude" }
            };
            var response = await httpClient.PostAsync(ApiSettings.BaseUrl + "punchout", content);
            response.EnsureSuccessStatusCode();
        }
    }
}
