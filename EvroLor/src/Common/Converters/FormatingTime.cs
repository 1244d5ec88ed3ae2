/*
 * Converts a double number of hours into an "h:mm" string for WPF binding, rounding the absolute
 * value to whole minutes and prefixing the sign, so -1.5 gives "-1:30" and 2.999 gives "3:00";
 * converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace EvroLor.Common.Converters
{
    public class FormatingTime : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double hours = (double) value;
            int totalMinutes = System.Convert.ToInt32(Math.Round(60.0 * Math.Abs(hours)));
            return (hours < 0 ? "-" : "") + (totalMinutes / 60).ToString() + ":" + (totalMinutes % 60).ToString("00");            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
