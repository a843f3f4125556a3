/*
 * Builds the item template for brand tiles on the home page. Each tile is a rounded, shadowed grid
 * in the accent color holding one SVG image bound to the item's IconName. Tapping a tile runs
 * BrandSelectedCommand with that tile's data item as the parameter.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class HomePage : ContentPage
    {
        private DataTemplate CreateBrandItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var brand = new Grid
                {
                    Margin = new Thickness(5d),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                if (brand.StyleId == null)
                {
                    brand.StyleId = "brand";
                }
                brand.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
                brand.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                brand.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0d, 0d, 0d, 0.20000000298023224));
                brand.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

                var tap = new TapGestureRecognizer();
                // The recognizer takes the repeater's binding context, so the next Command binding
                // resolves against it rather than against the tile's own item.
                tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: brandListRepeater));
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BrandSelectedCommand"));
                // The parameter is the grid's binding context, which is the data item this tile
                // shows.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: brand));
                brand.GestureRecognizers.Add(tap);

                var icon = new SvgCachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = new Thickness(0d, 5d, 0d, 0d)
                };
                // If the converter key is not found, `as` yields null and IconName is passed
                // through unconverted.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("IconName")
                {
                    Converter = FindResource("ImageUrlConverte") as IValueConverter,
                    FallbackValue = FindResource("LoadingIcon")
                });
                icon.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

                brand.Children.Add(icon);
                return brand;
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources for the same key. Returns null
        /// when neither dictionary holds the key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
