/*
 * Holds the app's language state. It keeps the list of supported cultures and picks the
 * left-to-right or right-to-left theme dictionary to match the current culture's layout direction.
 * It also forces English-US date formats, a Gregorian calendar and invariant number formats onto
 * any culture it applies. Initialize must run first, because IsCultureSupported reads the array it
 * fills. After that, culture changes reported by the culture service swap the theme on the main
 * thread.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using UXDivers.Grial;
using Rg.Plugins.Popup.Services;

namespace draritra
{
    public static class CultureSettings
    {
        static ICultureService _CultureService;
        static CultureInfo[] _SupportedCultures;
        static ILayoutDirectionService _LayoutDirectionService;

        public static IEnumerable<CultureInfo> SupportedCultures
        {
            get { return _SupportedCultures; }
        }

        /// <summary>
        /// Resolved from DependencyService on first use and cached afterwards.
        /// LayoutDirectionService below works the same way.
        /// </summary>
        public static ICultureService CultureService
        {
            get
            {
                if (_CultureService == null)
                {
                    _CultureService = DependencyService.Get<ICultureServiceLocator>().Service;
                }

                return _CultureService;
            }
        }

        public static ILayoutDirectionService LayoutDirectionService
        {
            get
            {
                if (_LayoutDirectionService == null)
                {
                    _LayoutDirectionService = DependencyService.Get<ILayoutDirectionServiceLocator>().Service;
                }

                return _LayoutDirectionService;
            }
        }

        public static void Initialize(params string[] supportedCultures)
        {
            // Each name must be a culture name that CultureInfo accepts, or construction throws.
            _SupportedCultures = supportedCultures.Select(x => new CultureInfo(x)).ToArray();

            // Every culture change re-selects the layout theme; each call to Initialize adds one
            // more handler.
            CultureService.CurrentCultureChanged += (sender, args) =>
            {
                UpdateLayoutDirectionDictionary(args.NewCulture);
            };

            // Modify the app layout direction if current culture is RTL
            var ci = CultureService.CurrentCulture;
            // An unsupported device culture falls back to "en", which only takes effect if "en" or
            // a culture with parent "en" is in the supported list.
            if (!IsCultureSupported(ci))
            {
                SetCulture("en");
            }
            else
            {
                UpdateLayoutDirectionDictionary(ci);
            }
        }

        public static void SetCulture(string culture)
        {
            var ci = new CultureInfo(culture);
            if (IsCultureSupported(ci))
            {
                // Keeps dates and numbers formatted the same in every language, e.g. Arabic still
                // shows Gregorian dates and Western digits; failures such as a read-only culture
                // are ignored.
                try
                {
                    DateTimeFormatInfo info = new CultureInfo("en-US").DateTimeFormat;
                    ci.DateTimeFormat = info;
                    ci.DateTimeFormat.Calendar = new GregorianCalendar();
                    ci.NumberFormat = NumberFormatInfo.InvariantInfo;
                }
                catch { }
                CultureService.SimulateCultureChange(ci);
            }
        }

        public static void SetCulture(string culture, bool GotoHome)
        {
            var ci = new CultureInfo(culture);
            if (IsCultureSupported(ci))
            {
                try
                {
                    DateTimeFormatInfo info = new CultureInfo("en-US").DateTimeFormat;
                    ci.DateTimeFormat = info;
                    ci.DateTimeFormat.Calendar = new GregorianCalendar();
                    ci.NumberFormat = NumberFormatInfo.InvariantInfo;
                }
                catch { }
                CultureService.SimulateCultureChange(ci);
            }

            // Runs even when the culture was rejected. If MainPage is not a MasterDetailPage, the
            // casts give null and the exception is swallowed. Closes the menu and replaces the
            // detail page with a fresh HomePage stack.
            try
            {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    (Application.Current.MainPage as MasterDetailPage).Detail = new NavigationPage(new HomePage());
                });
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
            }
            catch { }
        }

        public static bool IsCultureSupported(CultureInfo ci)
        {
            // A match is either the exact name or the parent name, so "ar-SA" passes when "ar" is
            // supported, but "ar" does not pass when only "ar-SA" is.
            return _SupportedCultures.Any(x => x.Name == ci.Name || x.Name == ci.Parent.Name);
        }

        internal static void UpdateLayoutDirectionDictionary(bool isRtl)
        {
            var mergedDictionaries = Application.Current.Resources.MergedDictionaries;
            if (mergedDictionaries != null)
            {
                // Only the last LTR or RTL theme found is removed before the new one is added.
                ResourceDictionary oldResourcesToBeRemoved = null;
                foreach (var rD in mergedDictionaries)
                {
                    if (rD is LTRTheme || rD is RTLTheme)
                    {
                        oldResourcesToBeRemoved = rD;
                    }
                }

                if (oldResourcesToBeRemoved != null)
                {
                    mergedDictionaries.Remove(oldResourcesToBeRemoved);
                }
            }

            if (isRtl)
            {
                Application.Current.Resources.MergedDictionaries.Add(new RTLTheme());
            }
            else
            {
                Application.Current.Resources.MergedDictionaries.Add(new LTRTheme());
            }
        }

        /// <summary>
        /// Applies the same format override, then reads the culture's layout direction and hands
        /// both the theme swap and the direction change to the main thread.
        /// </summary>
        static void UpdateLayoutDirectionDictionary(CultureInfo ci)
        {
            if (IsCultureSupported(ci))
            {
                try
                {
                    DateTimeFormatInfo info = new CultureInfo("en-US").DateTimeFormat;
                    ci.DateTimeFormat = info;
                    ci.DateTimeFormat.Calendar = new GregorianCalendar();
                    ci.NumberFormat = NumberFormatInfo.InvariantInfo;
                }
                catch { }
                var newDirection = LayoutDirectionService.ReadCultureLayoutDirection(ci);
                bool isRtl = newDirection == LayoutDirection.Rtl;

                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateLayoutDirectionDictionary(isRtl);
                    LayoutDirectionService.SimulateLayoutDirectionChange(isRtl ? LayoutDirection.Rtl : LayoutDirection.Ltr);
                });
            }
        }
    }
}
