// Stand-in for the UXDivers.Grial UI kit: the culture service reached through DependencyService.Get<ICultureServiceLocator>().
using System;
using System.Globalization;

[assembly: Xamarin.Forms.Dependency(typeof(UXDivers.Grial.DefaultCultureServiceLocator))]

namespace UXDivers.Grial
{
    /// <summary>Arguments of <see cref="ICultureService.CurrentCultureChanged"/>.</summary>
    public class CultureChangedEventArgs : EventArgs
    {
        public CultureChangedEventArgs(CultureInfo newCulture)
        {
            NewCulture = newCulture;
        }

        /// <summary>The culture in force after the change.</summary>
        public CultureInfo NewCulture { get; }
    }

    /// <summary>Holds the app's current culture and tells when it changes.</summary>
    public interface ICultureService
    {
        CultureInfo CurrentCulture { get; }

        event EventHandler<CultureChangedEventArgs> CurrentCultureChanged;

        /// <summary>Switches the current culture to <paramref name="culture"/> and raises <see cref="CurrentCultureChanged"/>.</summary>
        void SimulateCultureChange(CultureInfo culture);
    }

    /// <summary>What DependencyService hands out; gives the one culture service of the app.</summary>
    public interface ICultureServiceLocator
    {
        ICultureService Service { get; }
    }

    /// <summary>Default culture service: starts in "en".</summary>
    public class DefaultCultureService : ICultureService
    {
        /// <summary>The instance every <see cref="DefaultCultureServiceLocator"/> hands out.</summary>
        public static DefaultCultureService Instance { get; } = new DefaultCultureService();

        readonly object _gate = new object();
        CultureInfo _currentCulture = new CultureInfo("en");

        public CultureInfo CurrentCulture
        {
            get { lock (_gate) { return _currentCulture; } }
        }

        public event EventHandler<CultureChangedEventArgs> CurrentCultureChanged;

        /// <summary>
        /// Makes <paramref name="culture"/> current (also as CultureInfo.CurrentUICulture and as the
        /// default UI culture of new threads, so resx lookups follow it) and raises
        /// <see cref="CurrentCultureChanged"/>, even when the culture name is unchanged: callers use
        /// it to re-apply a culture whose formats they have just adjusted.
        /// </summary>
        public void SimulateCultureChange(CultureInfo culture)
        {
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));

            lock (_gate)
            {
                _currentCulture = culture;
            }

            CultureInfo.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

            CurrentCultureChanged?.Invoke(this, new CultureChangedEventArgs(culture));
        }
    }

    /// <summary>Registered with DependencyService; always returns <see cref="DefaultCultureService.Instance"/>.</summary>
    public class DefaultCultureServiceLocator : ICultureServiceLocator
    {
        public ICultureService Service => DefaultCultureService.Instance;
    }
}
