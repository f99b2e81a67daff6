/*
 * Maps a status text to a display colour for bindings. Exact, case-sensitive matches give green,
 * red, orange or gray, while null or any other text gives black. ConvertBack throws, so only
 * one-way binding works.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace HRMSMobAapp.Helpers
{
    public class StatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = value?.ToString() ?? "";
            return status switch
            {
                "Approved" => Colors.Green,
                "Rejected" => Colors.Red,
                "Approval Pending" => Colors.Orange,
                "Cancelled" => Colors.Gray,
                _ => Colors.Black
            };
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}
