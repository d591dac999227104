/*
 * Maps a status to a coloured brush by comparing the value's ToString text: green for Uploaded,
 * red for Failed, amber for Uploading, grey for anything else.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Braravik.Desktop.Converters
{
    public class StatusToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The match is exact and case-sensitive, so null or any unlisted text falls to grey,
            // and every call creates a new brush.
            return value?.ToString() switch
            {
                "Uploaded" => new SolidColorBrush(Color.FromRgb(76, 175, 80)),
                "Failed" => new SolidColorBrush(Color.FromRgb(244, 67, 54)),
                "Uploading" => new SolidColorBrush(Color.FromRgb(255, 193, 7)),
                _ => new SolidColorBrush(Color.FromRgb(180, 180, 180))
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
