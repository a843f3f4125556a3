/*
 * Drives visibility from a product's technical specs: it returns true when at least one spec is of
 * the Benefit type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;

namespace draritra
{
    public class TechnicalBenefitVisbilityConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {

            // The value must be a List of ItemTechnicalSpecs. Another type fails the cast, and
            // null makes Where throw.
            return ((List<ItemTechnicalSpecs>)value).Where(t => t.SpecType == TechnicalSpecType.Benefit).ToList().Count > 0;
                
        }

        public object ConvertBack(object value, System.Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
