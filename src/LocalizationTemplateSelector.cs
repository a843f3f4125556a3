/*
 * Chooses the item template by the current culture's layout direction.
 */
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    public class LocalizationTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate EnglishTemplate { get; set; }

        public DataTemplate ArabicTemplate { get; set; }

        #endregion // Properties

        #region Overrides

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                var currLayout = CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture);
                // Only left-to-right gives the English template; right-to-left or any other
                // direction gives the Arabic one.
                return currLayout == LayoutDirection.Ltr
                    ? EnglishTemplate
                    : ArabicTemplate;
            }
            catch
            {
                // Any failure, for example a culture service that cannot be resolved, falls back
                // to the English template.
                return EnglishTemplate;
            }
        }

        #endregion // Overrides
    }
}
