/*
 * Builds the list item template for category tiles that show an icon and the Arabic name. Each
 * tile is an accent-coloured, rounded, shadowed grid wrapping an inner grid in the base page
 * colour. A tap runs CategorySelectedCommand from CategoriesListview's binding context, passing
 * the tapped item as the parameter.
 */
using System;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class HomePage : ContentPage
    {


        public DataTemplate LoadArabicCategoryTemplate()
        {
            // The factory runs once for each realised cell, so every tile gets its own grids,
            // labels and tap recognizer.
            return new DataTemplate(() =>
            {
                var Item = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Item.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
                Item.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                Item.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
                Item.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

                var Tap = new TapGestureRecognizer();
                // Rebinding the recognizer's context to the list view makes
                // "CategorySelectedCommand" resolve on the page's context. Without it, the command
                // would be looked up on the category item.
                Tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CategoriesListview));
                Tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CategorySelectedCommand"));
                // The parameter is read from the tile's own binding context, which is the category
                // item shown in that cell.
                Tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: Item));
                Item.GestureRecognizers.Add(Tap);

                // The 8-unit top margin leaves the outer grid's accent background visible as a
                // strip above the content.
                var ItemContent = new Grid
                {
                    Margin = new Thickness(0, 8, 0, 0),
                    RowDefinitions =
                    {
                        new RowDefinition{Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                        new RowDefinition{Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")}
                    }
                };
                ItemContent.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

                // The icon is square: 50 by 50 on phones and 70 by 70 on tablets.
                var Icon = new SvgCachedImage
                {
                    FadeAnimationEnabled = true,
                    HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70 },
                    WidthRequest = new OnIdiom<double> { Phone = 50, Tablet = 70 },
                    Margin = new Thickness(10, 10, 10, 0),
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(Icon, 0);
                // The icon source is taken from the app resource keyed "SvgImageUrlConverte" applied
                // to IconName; a missing key throws when the tile is built.
                Icon.SetBinding(SvgCachedImage.SourceProperty, new Binding { Converter = (IValueConverter)StaticResource("SvgImageUrlConverte"), Path = "IconName" });
                ItemContent.Children.Add(Icon);

                var Title = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(5, 0)
                };
                Grid.SetRow(Title, 1);
                Title.SetBinding(Label.TextProperty, new Binding("NameAr"));
                // The title size is 12 on phones and 14 on tablets, in both orientations.
                var FontSize = new OnOrientationDouble { PortraitPhone = 12, LandscapePhone = 12, PortraitTablet = 14, LandscapeTablet = 14 };
                // The markup extension is turned into a Binding by calling ProvideValue with no
                // service provider.
                Title.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)FontSize).ProvideValue(null));
                Title.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                ItemContent.Children.Add(Title);

                Item.Children.Add(ItemContent);

                return Item;
            });
        }
    }
}
