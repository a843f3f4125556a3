/*
 * Repeats one bound value a given number of times, so a repeater can draw that many copies.
 */
using System;
using Xamarin.Forms;

namespace draritra
{
    public class OneToManyConverter : IValueConverter
    {
        #region Methods

        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The count comes from an int or numeric string parameter; e.g. "3" gives three
            // wrappers holding the same value with Index 0, 1 and 2.
            var amount = 0;
            if (parameter is int)
            {
                amount = (int)parameter;
            }
            else if (parameter is string && int.TryParse((string)parameter, out int i))
            {
                amount = i;
            }

            if (amount > 0)
            {
                var result = new object[amount];
                for (var i = 0; i < amount; i++)
                {
                    result[i] = new { Element = value, Index = i };
                }
                return result;
            }
            else
            {
                // A zero, negative or unreadable count still gives one entry, with Index 0.
                return new[] { new { Element = value, Index = 0 } };
            }
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion // Methods
    }
}
