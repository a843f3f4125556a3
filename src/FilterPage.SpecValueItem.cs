/*
 * Builds the view for one spec value row in the filter page: a checkbox two-way bound to the row's
 * IsSelected beside a label showing its Value, with colors and alignment taken from dynamic
 * resources so they follow resource changes at runtime.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class FilterPage : ContentPage
    {
        private static object LoadSpecValueItem()
        {
            var checkbox = new Checkbox
            {
                HorizontalOptions = LayoutOptions.Start
            };
            // TwoWay means ticking the box writes back to the bound IsSelected, not only reads it.
            checkbox.SetBinding(Checkbox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
            checkbox.SetDynamicResource(Checkbox.CheckedBorderColorProperty, "AccentColor");
            checkbox.SetDynamicResource(Checkbox.CheckedBackgroundColorProperty, "AccentColor");
            checkbox.SetDynamicResource(Checkbox.UncheckedBackgroundColorProperty, "BasePageColor");
            checkbox.SetDynamicResource(Checkbox.UncheckedBorderColorProperty, "BaseTextColor");

            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            label.SetBinding(Label.TextProperty, new Binding("Value"));
            label.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

            // Size depends only on device type: 14 on phones and 18 on tablets, in either
            // orientation.
            IMarkupExtension<Binding> fontSize = new OnOrientationDouble
            {
                PortraitPhone = 14,
                LandscapePhone = 14,
                PortraitTablet = 18,
                LandscapeTablet = 18
            };
            label.SetBinding(Label.FontSizeProperty, fontSize.ProvideValue(null));

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10,
                Padding = 10,
                Children =
                {
                    checkbox,
                    label
                }
            };
            // As a dynamic resource, the row's horizontal alignment updates whenever that resource
            // is replaced.
            layout.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");

            // Each call creates new controls and bindings, so rows never share them.
            return layout;
        }
    }
}
