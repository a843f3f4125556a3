using System;
using System.Globalization;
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
    /// True when a count is zero (a category without sub-categories).
    /// </summary>
    public class EqualZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) == 0;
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
    /// True when a count is above one ("see all" only for more than one sub-category).
    /// </summary>
    public class GreaterThanOneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) > 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when the item with this Id is on the client's wish list (App.myWishList).
    /// </summary>
    public class FavorietConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int id && App.myWishList != null && App.myWishList.Exists(i => i.Id == id);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing; // the heart's toggle writes nothing back to the item's Id
        }
    }
}
