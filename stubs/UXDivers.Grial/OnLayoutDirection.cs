// Stand-in for the UXDivers.Grial UI kit: a value per layout direction as a markup extension that returns a Binding.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>
    /// Holds one value per layout direction and provides a one-way Binding to the value of the
    /// app's direction when the markup is read.
    /// </summary>
    public abstract class OnLayoutDirection<T> : IMarkupExtension<Binding>
    {
        public T Ltr { get; set; }
        public T Rtl { get; set; }

        public T GetValue()
        {
            return DefaultLayoutDirectionService.Instance.LayoutDirection == LayoutDirection.Rtl ? Rtl : Ltr;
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

    /// <summary>A double (offsets) per layout direction.</summary>
    public class OnLayoutDirectionDouble : OnLayoutDirection<double>
    {
    }
}
