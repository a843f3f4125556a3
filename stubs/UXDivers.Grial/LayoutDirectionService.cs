// Stand-in for the UXDivers.Grial UI kit: the layout-direction service reached through DependencyService.Get<ILayoutDirectionServiceLocator>().
using System;
using System.Globalization;

[assembly: Xamarin.Forms.Dependency(typeof(UXDivers.Grial.DefaultLayoutDirectionServiceLocator))]

namespace UXDivers.Grial
{
    /// <summary>Holds the app's layout direction and tells when it is set.</summary>
    public interface ILayoutDirectionService
    {
        LayoutDirection LayoutDirection { get; }

        event EventHandler LayoutDirectionChanged;

        /// <summary>The direction a culture is written in.</summary>
        LayoutDirection ReadCultureLayoutDirection(CultureInfo culture);

        /// <summary>Sets <see cref="LayoutDirection"/> and raises <see cref="LayoutDirectionChanged"/>.</summary>
        void SimulateLayoutDirectionChange(LayoutDirection direction);
    }

    /// <summary>What DependencyService hands out; gives the one layout-direction service of the app.</summary>
    public interface ILayoutDirectionServiceLocator
    {
        ILayoutDirectionService Service { get; }
    }

    /// <summary>Default layout-direction service: starts in the direction of the culture service's first culture ("en", so Ltr).</summary>
    public class DefaultLayoutDirectionService : ILayoutDirectionService
    {
        /// <summary>The instance every <see cref="DefaultLayoutDirectionServiceLocator"/> hands out.</summary>
        public static DefaultLayoutDirectionService Instance { get; } = new DefaultLayoutDirectionService();

        volatile int _direction;

        public DefaultLayoutDirectionService()
        {
            _direction = (int)ReadCultureLayoutDirection(DefaultCultureService.Instance.CurrentCulture);
        }

        public LayoutDirection LayoutDirection => (LayoutDirection)_direction;

        public event EventHandler LayoutDirectionChanged;

        /// <summary>Rtl for a right-to-left culture (TextInfo.IsRightToLeft), Ltr otherwise and for null.</summary>
        public LayoutDirection ReadCultureLayoutDirection(CultureInfo culture)
        {
            return culture != null && culture.TextInfo.IsRightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;
        }

        /// <summary>
        /// Sets the direction and raises <see cref="LayoutDirectionChanged"/> on every call, also when
        /// the direction stays the same: the app relies on the first call at start-up to show its
        /// home page.
        /// </summary>
        public void SimulateLayoutDirectionChange(LayoutDirection direction)
        {
            _direction = (int)direction;
            LayoutDirectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Registered with DependencyService; always returns <see cref="DefaultLayoutDirectionService.Instance"/>.</summary>
    public class DefaultLayoutDirectionServiceLocator : ILayoutDirectionServiceLocator
    {
        public ILayoutDirectionService Service => DefaultLayoutDirectionService.Instance;
    }
}
