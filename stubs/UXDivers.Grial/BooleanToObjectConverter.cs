// Stand-in for the UXDivers.Grial UI kit: a converter from a boolean to one of two values.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Gives <see cref="TrueValue"/> for true and <see cref="FalseValue"/> otherwise; back again by equality.</summary>
    public class BooleanToObjectConverter<T> : IValueConverter
    {
        public T TrueValue { get; set; }
        public T FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueValue);
        }
    }
}
