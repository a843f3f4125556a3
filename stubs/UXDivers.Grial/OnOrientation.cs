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

    /// <summary>
    /// A thickness (margins, paddings) per idiom and orientation, also given per orientation only
    /// (Portrait, Landscape) with a Default for the orientation not given.
    /// </summary>
    public class OnOrientationThickness : OnOrientation<Thickness>
    {
        bool portraitSet, landscapeSet;

        public Thickness Portrait
        {
            get => PortraitPhone;
            set { PortraitPhone = PortraitTablet = value; portraitSet = true; }
        }

        public Thickness Landscape
        {
            get => LandscapePhone;
            set { LandscapePhone = LandscapeTablet = value; landscapeSet = true; }
        }

        public Thickness Default
        {
            get => PortraitPhone;
            set
            {
                if (!portraitSet)
                    PortraitPhone = PortraitTablet = value;
                if (!landscapeSet)
                    LandscapePhone = LandscapeTablet = value;
            }
        }
    }
}
