using System;
using System.Globalization;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// True when a voucher's points are within the client's points, so it can be redeemed.
    /// </summary>
    public class VoucherValueLessThanPoints : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToDouble(value, CultureInfo.InvariantCulture) <= (App.myAccount?.points ?? 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
