// Stand-in for the UXDivers.Grial UI kit: a value per layout direction, as a markup extension.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>Gives <see cref="Ltr"/> or <see cref="Rtl"/> by the app's current layout direction.</summary>
    public class OnLayoutDirectionDouble : IMarkupExtension<double>
    {
        public double Ltr { get; set; }
        public double Rtl { get; set; }

        public double ProvideValue(IServiceProvider serviceProvider)
        {
            var service = DependencyService.Get<ILayoutDirectionServiceLocator>()?.Service;
            return service?.LayoutDirection == LayoutDirection.Rtl ? Rtl : Ltr;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
