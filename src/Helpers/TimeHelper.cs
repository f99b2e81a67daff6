/*
 * Converts a Pacific wall-clock time to India time, choosing Windows or IANA zone IDs according to
 * the platform.
 */
using System;

namespace HRMSMobAapp.Helpers
{
    public static class TimeHelper
    {
        public static DateTime ConvertPSTtoIST(DateTime dateTimeInPST)
        {
            try
            {
                var pstZoneId = GetTimeZoneId("PST");
                var istZoneId = GetTimeZoneId("IST");

                var pstZone = TimeZoneInfo.FindSystemTimeZoneById(pstZoneId);
                var istZone = TimeZoneInfo.FindSystemTimeZoneById(istZoneId);

                // ConvertTime applies each zone's own rules, so daylight saving is honoured; for
                // example, 09:00 in January (UTC-8) becomes 22:30 IST the same day.
                return TimeZoneInfo.ConvertTime(dateTimeInPST, pstZone, istZone);
            }
            catch (Exception)
            {
                // Any failure returns DateTime.MinValue, so callers must test for it; failures
                // include a zone missing on the device or a Kind that disagrees with the source
                // zone.
                return DateTime.MinValue;
            }
        }

        // Helper for platform differences
        private static string GetTimeZoneId(string zone)
        {
            bool isWindows = OperatingSystem.IsWindows();
            return zone switch
            {
                "PST" => isWindows ? "Pacific Standard Time" : "America/Los_Angeles",
                "IST" => isWindows ? "India Standard Time" : "Asia/Kolkata",
                _ => throw new ArgumentException("Unknown timezone ID")
            };
        }
    }
}
