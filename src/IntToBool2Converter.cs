/*
 * Turns a bound number into true when it is above zero, with null giving false; converting back,
 * true gives 1 and false gives 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace draritra
{
    public class IntToBool2Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return false;
            return System.Convert.ToDouble(value) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool) value ? 1 : 0;
        }
    }
}
