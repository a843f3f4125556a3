/*
 * Builds, in code, a tappable card for one category: a rounded, shadowed frame around an SVG icon
 * with a centered name of up to two lines below it. The icon and the name bind to the card's own
 * binding context through IconName and Name. The tap command is read from CategoriesGridView's
 * binding context and receives the card's binding context as its parameter. Colors come from
 * dynamic resources, so theme changes reach existing cards.
 */
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new card tree with no caching, so every item gets its own elements
        /// and its own name scope.
        /// </summary>
        private object LoadEnglishCategoryTemplate()
        {
            var cat = new Grid
            {
                StyleId = "Cat",
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // A separate scope per card keeps the registered name "Cat" from clashing between
            // cards.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cat, nameScope);
            ((INameScope)nameScope).RegisterName("Cat", cat);

            // The shadow color is ARGB, so 0x33 alpha is about 20% opaque black.
            cat.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
            cat.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            cat.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, Color.FromHex("#33000000"));

            // Only a 7-unit strip of this accent shows, at the top, because the inner grid's top
            // margin leaves it uncovered.
            cat.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

            var tapGesture = new TapGestureRecognizer();
            // The recognizer takes the grid view's context so that CategorySelectedCommand is
            // looked up there and not on the category item.
            tapGesture.SetBinding(BindableObject.BindingContextProperty,
                                  new Binding(path: "BindingContext", source: CategoriesGridView));
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CategorySelectedCommand"));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                                  new Binding(path: "BindingContext", source: cat));
            cat.GestureRecognizers.Add(tapGesture);

            var content = new Grid
            {
                Margin = new Thickness(0, 7, 0, 0),
            };
            content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

            var rows = new Grid
            {
                RowSpacing = 0,

                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                },
            };

            // Row 0 is star-sized, so the icon takes whatever height the auto-sized name row
            // leaves.
            var icon = new SvgCachedImage
            {
                FadeAnimationEnabled = true,
                Margin = new Thickness(20),
            };
            Grid.SetRow(icon, 0);
            // The converter key must exist in the application resources when the card is built.
            icon.SetBinding(SvgCachedImage.SourceProperty,
                            new Binding(path: "IconName",
                                        converter: (IValueConverter)Application.Current.
                                                       Resources["SvgImageUrlConverte"]));
            rows.Children.Add(icon);

            var name = new Label
            {
                Margin = new Thickness(0, 0, 0, 15),

                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,

                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
            };
            Grid.SetRow(name, 1);
            name.SetBinding(Label.TextProperty, new Binding("Name"));

            // The size is 14 on phones and 20 on tablets in either orientation, provided as a
            // Binding with no service provider.
            var fontSize = new OnOrientationDouble
            {
                PortraitPhone    = 14,
                LandscapePhone   = 14,
                PortraitTablet   = 20,
                LandscapeTablet  = 20,
            };
            name.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)fontSize).ProvideValue(null));

            name.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            rows.Children.Add(name);

            content.Children.Add(rows);
            cat.Children.Add(content);

            return cat;
        }
    }
}
