/*
 * Builds a list-item template that shows each bound item's ValueAr text as a bulleted label, with
 * alignment and color taken from app resources and font size chosen by device type and
 * orientation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace draritra
{
    public partial class ProductDetailPage : ContentPage
    {
        private DataTemplate LoadArabicValueItemTemplate()
        {
            // The factory runs once per created cell, so each row gets its own grid and label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10)
                };
                var text = new Label();
                // For ValueAr "abc" the label shows "* abc".
                text.SetBinding(Label.TextProperty, new Binding("ValueAr", stringFormat: "* {0}"));
                // Dynamic resources are re-read when the resource entry changes, so alignment and
                // color follow the current resources.
                text.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                text.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

                var fontSize = new OnOrientationDouble
                {
                    PortraitPhone = 14,
                    LandscapePhone = 14,
                    PortraitTablet = 18,
                    LandscapeTablet = 18,
                };
                // Casting to IMarkupExtension<Binding> turns the per-orientation values into a
                // binding: 14 on phones, 18 on tablets.
                text.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)fontSize).ProvideValue(null));
               
                grid.Children.Add(text);
                return new ViewCell { View = grid };
            });
        }
    }
}
