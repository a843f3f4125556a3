// Stand-in for the UXDivers.Grial UI kit: per-orientation/idiom values as markup extensions that return a Binding.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>
    /// Holds one value per device idiom and orientation and provides a one-way Binding to the
    /// value that applies. There is no orientation tracking here: the portrait value is used, the
    /// tablet one on a tablet and the phone one everywhere else. The service provider may be null.
    /// </summary>
    public abstract class OnOrientation<T> : IMarkupExtension<Binding>
    {
        public T PortraitPhone { get; set; }
        public T LandscapePhone { get; set; }
        public T PortraitTablet { get; set; }
        public T LandscapeTablet { get; set; }
        public T PortraitDesktop { get; set; }
        public T LandscapeDesktop { get; set; }

        /// <summary>Sets every value; values named after it (Portrait, Landscape...) override it.</summary>
        public T Default
        {
            get { return PortraitPhone; }
            set { PortraitPhone = LandscapePhone = PortraitTablet = LandscapeTablet = value; }
        }

        /// <summary>Sets the portrait value of both idioms.</summary>
        public T Portrait
        {
            get { return PortraitPhone; }
            set { PortraitPhone = value; PortraitTablet = value; }
        }

        /// <summary>Sets the landscape value of both idioms.</summary>
        public T Landscape
        {
            get { return LandscapePhone; }
            set { LandscapePhone = value; LandscapeTablet = value; }
        }

        /// <summary>The value for the current idiom in portrait.</summary>
        public T GetValue()
        {
            return Device.Idiom == TargetIdiom.Tablet ? PortraitTablet : PortraitPhone;
        }

        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            return new Binding(Binding.SelfPath, BindingMode.OneWay, source: GetValue());
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    /// <summary>A double (font sizes, widths) per idiom and orientation.</summary>
    public class OnOrientationDouble : OnOrientation<double>
    {
    }

    /// <summary>An int (column and row counts) per idiom and orientation.</summary>
    public class OnOrientationInt : OnOrientation<int>
    {
    }

    /// <summary>Layout options (placement of a button) per idiom and orientation.</summary>
    public class OnOrientationLayoutOptions : OnOrientation<LayoutOptions>
    {
    }

    /// <summary>A Thickness (margins) per idiom and orientation.</summary>
    public class OnOrientationThickness : OnOrientation<Thickness>
    {
    }
}
