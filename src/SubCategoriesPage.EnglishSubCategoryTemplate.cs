/*
 * Builds in code the item template for subcategory cards, each a shadowed two-row grid with an SVG
 * icon above a centered name label. Tapping a card runs SubCategorySelectedCommand, resolved on
 * the page's binding context, with that card's own item as the parameter.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class SubCategoriesPage : ContentPage
    {
        private DataTemplate CreateEnglishSubCategoryTemplate()
        {
            // The factory runs for each realized item, so every card gets its own views and tap
            // recognizer.
            return new DataTemplate(() =>
            {
                var catItem = new CardView
                {
                    StyleId = "catItem",
                    Padding = new Thickness(20),
                    Margin = new Thickness(10),
                    HasShadow = true
                };
                // The star row gives the icon all height left over after the auto-sized label row.
                catItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                catItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var tap = new TapGestureRecognizer();
                // Rebinding the recognizer's context to the page's BindingContext makes the
                // command path resolve there instead of on the item, while the parameter still
                // comes from the card's item.
                tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandProperty, "SubCategorySelectedCommand");
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: catItem));
                catItem.GestureRecognizers.Add(tap);

                var icon = new SvgCachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = new Thickness(5)
                };
                // FallbackValue is shown when the IconName binding cannot be resolved.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("IconName", converter: (IValueConverter)FindResource("ImageUrlConverte"))
                {
                    FallbackValue = FindResource("LoadingIcon")
                });
                catItem.Children.Add(icon);

                var nameLabel = new Label();
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                var fontSize = new OnOrientationDouble
                {
                    PortraitPhone = 14d,
                    LandscapePhone = 14d,
                    PortraitTablet = 18d,
                    LandscapeTablet = 18d
                };
                // Phones get 14 and tablets 18, whatever the orientation.
                nameLabel.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)fontSize).ProvideValue(new ValueTargetProvider(nameLabel, Label.FontSizeProperty)));
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                // With tail truncation, longer names stop after two lines.
                nameLabel.MaxLines = 2;
                nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                nameLabel.HorizontalTextAlignment = TextAlignment.Center;
                // A dynamic resource lets the text color follow later changes to BaseTextColor.
                nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                catItem.Children.Add(nameLabel);

                return catItem;
            });
        }
    }
}
