/*
 * Splits a bound sequence into rows of fixed size. Each row is wrapped in an anonymous object
 * whose Elements property holds that row's items, so templates can bind to Elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace draritra
{
    public class ListToGroupsConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A missing, non-numeric or non-positive size returns the value unchanged.
            var groupSize = 0;
            if (parameter is int)
            {
                groupSize = (int)parameter;
            }
            else if (parameter is string && int.TryParse((string)parameter, out int i))
            {
                groupSize = i;
            }

            if (groupSize > 0 && value is IEnumerable valueAsList)
            {
                return GetElements(groupSize, valueAsList);
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fills one array at a time, and count wraps to 0 with modulo once the array is full. For
        /// example, five items with size 2 give [a,b], [c,d] and [e].
        /// </summary>
        Collection<object> GetElements(int groupSize, IEnumerable elements)
        {
            Collection<object> result = new Collection<object>();
            int count = 0;
            var currentGroup = new object[groupSize];

            foreach (var item in elements)
            {
                // A new array is needed for each group, because the finished one is already stored
                // in result.
                if (count == 0)
                    currentGroup = new object[groupSize];

                currentGroup[count] = item;
                count = (count + 1) % groupSize;

                if (count == 0)
                    result.Add(new { Elements = currentGroup });
            }

            // The unfinished last group is trimmed to its real length so it has no trailing nulls.
            if (count > 0)
            {
                if (count < groupSize)
                {
                    var oldGroup = currentGroup;
                    currentGroup = new object[count];
                    Array.Copy(oldGroup, currentGroup, count);
                }

                result.Add(new { Elements = currentGroup });
            }

            return result;
        }
    }
}
