/*
 * Bound value to colour: the in-stock text gets the "OkColor" resource, and anything else gets
 * "AccentColor".
 */
using System;
using Xamarin.Forms;

namespace draritra
{
    public class AvilabilityConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Compared against the localized resource string, so the value must come from the same
            // resources and culture. Null counts as not in stock, while a non-string value throws
            // on the cast.
            var colorKey = (string)value == Resx.AppResources.StringInStock
                                ? "OkColor" : "AccentColor";

            return ResourceHelper.FindResource<Color>(colorKey);
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
