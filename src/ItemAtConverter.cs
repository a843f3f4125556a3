/*
 * Picks one element out of a bound list by position, so a binding can show a single item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace draritra
{
    public class ItemAtConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The index comes from an int or a numeric string parameter; anything else leaves
            // index 0.
            var index = 0;

            if (parameter is int)
            {
                index = (int)parameter;
            }
            else if (parameter is string && int.TryParse((string)parameter, out int i))
            {
                index = i;
            }

            if (value is IList valueAsList)
            {
                // Out of range gives null rather than an error; e.g. parameter "2" on a two-item
                // list returns null. A negative index passes this check and reaches the indexer.
                if (valueAsList.Count <= index)
                {
                    return null;
                }
                else
                {
                    return valueAsList[index];
                }
            }
            else
            {
                // Values that are not lists pass through unchanged.
                return value;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
