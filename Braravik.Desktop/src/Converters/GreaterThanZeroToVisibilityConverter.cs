/*
 * Makes an element visible only when the bound value is an int above zero; null, non-int values,
 * zero and negatives collapse it, and ConvertBack leaves the source unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Braravik.Desktop.Converters
{
    public class GreaterThanZeroToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type t, object p, CultureInfo c)
            => value is int i && i > 0 ? Visibility.Visible : Visibility.Collapsed;

        public object ConvertBack(object v, Type t, object p, CultureInfo c)
            => Binding.DoNothing;
    }
}
