/*
 * Builds the Arabic-language cell template for the categories grid. Each cell is a rounded,
 * shadowed accent-coloured card with an SVG icon above the item's NameAr text. Tapping a card runs
 * the grid's CategorySelectedCommand with that card's item. FindResource supplies the icon
 * converter, checking page resources before application resources.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace draritra
{
    public partial class CategoriesPage : ContentPage
    {
        private DataTemplate LoadArabicCategoryTemplate()
        {
            // The factory runs once per displayed item, so every cell gets its own view tree and
            // tap recognizer.
            return new DataTemplate(() =>
            {
                var cat = new Grid
                {
                    StyleId = "Cat",
                    Margin = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Grial effects give the card a 10-unit corner radius and a shadow; on iOS the
                // shadow is black at 20% opacity.
                cat.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
                cat.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                cat.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
                cat.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

                var tap = new TapGestureRecognizer();
                // Recognizers otherwise inherit the item as context; rebinding to the grid's
                // context lets CategorySelectedCommand resolve on the page's view model.
                tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CategoriesGridView));
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CategorySelectedCommand"));
                // The parameter is the card's own context, meaning the tapped category item.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: cat));
                cat.GestureRecognizers.Add(tap);

                // The 7-unit top margin leaves a strip where the card's AccentColor background
                // shows above the BasePageColor body.
                var frame = new Grid
                {
                    Margin = new Thickness(0, 7, 0, 0)
                };
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

                // The star row gives the icon all height the auto-sized label row leaves.
                var content = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var icon = new SvgCachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = new Thickness(20)
                };
                Grid.SetRow(icon, 0);
                icon.SetBinding(CachedImage.SourceProperty,
                    new Binding("IconName", converter: (IValueConverter)FindResource("SvgImageUrlConverte")));
                content.Children.Add(icon);

                var name = new Label
                {
                    Margin = new Thickness(0, 0, 0, 15),
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 20d : 14d,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End
                };
                Grid.SetRow(name, 1);
                name.SetBinding(Label.TextProperty, new Binding("NameAr"));
                name.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                content.Children.Add(name);

                frame.Children.Add(content);
                cat.Children.Add(frame);
                return cat;
            });
        }

        private object FindResource(string key)
        {
            // Page entries are checked first, so they take precedence over application entries
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
