/*
 * Makes an element visible only when the bound value is an int equal to zero; null, non-int values
 * and every nonzero int collapse it, and ConvertBack does nothing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Braravik.Desktop.Converters
{
    public class ZeroToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type t, object p, CultureInfo c)
            => value is int i && i == 0
                ? Visibility.Visible
                : Visibility.Collapsed;

        public object ConvertBack(object v, Type t, object p, CultureInfo c)
            => Binding.DoNothing;
    }
}
