/*
 * Keeps three shared toolbar items and lets the user flip the app between a left-to-right and a
 * right-to-left culture. Initialize must run first: it creates the items, records the current
 * culture and an opposite-direction counterpart, sets icons and subscribes to layout direction
 * changes. A swap changes culture, or only the layout dictionary when no counterpart exists, then
 * refreshes icons and reopens the home page. A layout change event does the same refresh and
 * navigation.
 */
using System;
using System.Linq;
using draritra.Resx;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    public static class RtlSwapHelper
    {
        #region Fields

        public static ToolbarItem _CartToolbarItem;
        public static ToolbarItem _SearchToolbarItem;
        public static ToolbarItem _SwapToolbarItem;
        public static string _ltrCulture;
        public static string _rtlCulture;

        #endregion

        #region Methods

        public static void Initialize(Page mainPage)
        {
            _CartToolbarItem = new ToolbarItem();
            _SearchToolbarItem = new ToolbarItem();
            _SwapToolbarItem = new ToolbarItem();

            var currentCulture = CultureSettings.CultureService.CurrentCulture;
            var direction = CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(currentCulture);
            // The first supported culture whose direction differs becomes the counterpart; with
            // none, newCulture is null and so is one of the two stored names.
            var newCulture = CultureSettings.SupportedCultures.FirstOrDefault(x =>
                CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(x) != direction);

            if (direction == LayoutDirection.Ltr)
            {
                _ltrCulture = currentCulture?.Name;
                _rtlCulture = newCulture?.Name;
            }
            else
            {
                _rtlCulture = currentCulture?.Name;
                _ltrCulture = newCulture?.Name;
            }

            UpdateItem();

            _SwapToolbarItem.Clicked += (sender, args) => { SwapDirection(); };

            CultureSettings.LayoutDirectionService.LayoutDirectionChanged += LayoutDirectionChanged;
        }

        public static void SwapDirection()
        {
            // Without both cultures, only the layout direction dictionary is flipped; the argument
            // is true while the current layout is left-to-right.
            if (_rtlCulture == null || _ltrCulture == null)
            {
                CultureSettings.UpdateLayoutDirectionDictionary(CultureSettings.LayoutDirectionService.LayoutDirection ==
                                                                LayoutDirection.Ltr);
            }
            else
            {
                if (CultureSettings.LayoutDirectionService.LayoutDirection == LayoutDirection.Ltr)
                    CultureSettings.SetCulture(_rtlCulture);
                else
                    CultureSettings.SetCulture(_ltrCulture);
            }

            UpdateItem();
            GotoHome();
        }

        private static void UpdateItem()
        {
            // The swap icon shows the direction a tap would switch to: RTL while the layout is
            // left-to-right, LTR otherwise.
            _SwapToolbarItem.IconImageSource = CultureSettings.LayoutDirectionService.LayoutDirection == LayoutDirection.Ltr
                    ? "RTL_icon.png"
                    : "LTR_icon.png";

            _CartToolbarItem.IconImageSource = "shoppingIcon.png";
            _SearchToolbarItem.IconImageSource = "searchIcon.png";
        }

        private static void LayoutDirectionChanged(object sender, EventArgs e)
        {
            UpdateItem();
            GotoHome();
        }

        public static void GotoHome()
        {
            try
            {
                // Closing the side menu is queued to the main thread, while the new root home page
                // is opened at once without waiting for it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var mainPage = Application.Current.MainPage as MasterDetailPage;
                    mainPage.IsPresented = false;
                });
                MainMenuPage.OpenPageAsRoot.Invoke(new NavigationPage(new HomePage()));
            }
            catch
            {
            }
        }

        #endregion
    }
}
