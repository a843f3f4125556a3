using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// True when a count or amount is above zero (shows a list only when it has items).
    /// </summary>
    public class GreaterThanZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Turns an item's IconName into an image source: a web address as is, else a file name.
    /// </summary>
    public class ImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            if (string.IsNullOrEmpty(name))
                return null;
            return Uri.TryCreate(name, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http")
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(name);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True (price shown) only for a price above zero.
    /// </summary>
    public class HidePriceConverter : GreaterThanZeroConverter
    {
    }

    /// <summary>
    /// The favourite heart: true when the item Id is in the client's wish list (App.myWishList).
    /// </summary>
    public class FavorietConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int id && App.myWishList?.Any(w => w.Id == id) == true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
