/*
 * Builds, in code, the list cell that shows one product as a rounded, shadowed card. The card
 * holds an image, name, price, brand, rating and an action row with an add-to-cart button and a
 * heart checkbox for the wish list. Three tap recognizers take their BindingContext from
 * CategoryItemslistView's BindingContext, so their command names resolve there. Each one gets the
 * card's own BindingContext, the row's product, as its parameter. Resources come through
 * LookupStaticResource, which checks the page dictionary before the application one, and label
 * font sizes come from OrientationFontSize.
 */
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class ItemsCategoriesPage : ContentPage
    {
        /// <summary>
        /// Each call builds a new, separate view tree. The ViewCell's BindingContext flows down to
        /// productItem and its children, so plain paths such as "Name" or "ItemPrice" resolve
        /// against the row's product.
        /// </summary>
        private ViewCell CreateProductItemCell()
        {
            var productItem = new Grid
            {
                StyleId = "ProductItem",
                Margin = new Thickness(10),
                RowSpacing = 2
            };
            productItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            productItem.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
            productItem.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            productItem.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.4));
            productItem.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);

            var itemTap = new TapGestureRecognizer();
            // Without this binding the recognizer would inherit the product as its context, and
            // "ItemSelectedCommand" would be looked up on the product instead of on the list
            // view's context.
            itemTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CategoryItemslistView));
            // productItem inherits the row's product from the cell, so the command receives the
            // tapped product itself.
            itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
            itemTap.SetBinding(TapGestureRecognizer.CommandProperty, "ItemSelectedCommand");
            productItem.GestureRecognizers.Add(itemTap);

            var content = new Grid
            {
                RowSpacing = 10,
                ColumnSpacing = 10,
                Padding = new Thickness(14)
            };
            content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            // Column 0 is fixed at 100 on phone and 150 on tablet, matching the image size.
            // Columns 1 and 2 share the rest equally. The four auto rows hold the name, then price
            // and brand, then rating, then the action row.
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new OnIdiom<GridLength> { Phone = 100, Tablet = 150 } });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var icon = new CachedImage
            {
                FadeAnimationEnabled = true,
                WidthRequest = new OnIdiom<double> { Phone = 100, Tablet = 150 },
                HeightRequest = new OnIdiom<double> { Phone = 100, Tablet = 150 }
            };
            Grid.SetRow(icon, 0);
            // No column is set, so the image stays in column 0 and spans all four rows, along the
            // full card height.
            Grid.SetRowSpan(icon, 4);
            // The converter key is looked up exactly as spelled. FallbackValue supplies the
            // loading icon when the binding cannot produce a value.
            icon.SetBinding(CachedImage.SourceProperty, new Binding("IconName")
            {
                Converter = (IValueConverter)LookupStaticResource("ImageUrlConverte"),
                FallbackValue = LookupStaticResource("LoadingIcon")
            });
            icon.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
            content.Children.Add(icon);

            var nameLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            // Gives 14 on phone and 18 on tablet, in either orientation.
            nameLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(14, 18));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            content.Children.Add(nameLabel);

            var rating = new Rating { VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(rating, 2);
            Grid.SetColumn(rating, 1);
            Grid.SetColumnSpan(rating, 2);
            rating.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
            // Max is 5, so TotalRates is shown on a five-star scale.
            rating.SetValue(Rating.MaxProperty, 5d);
            rating.SetBinding(Rating.ValueProperty, "TotalRates");
            content.Children.Add(rating);

            var priceLabel = new Label { IsVisible = false };
            Grid.SetRow(priceLabel, 1);
            Grid.SetColumn(priceLabel, 1);
            // The format "0.##" keeps at most two decimals and drops trailing zeros. For example,
            // 12 gives "12", 12.5 gives "12.5" and 12.345 gives "12.35", each followed by the
            // currency suffix.
            priceLabel.SetBinding(Label.TextProperty, new Binding("ItemPrice", stringFormat: "{0:0.##} ج.م"));
            priceLabel.Style = (Style)LookupStaticResource("LabelBoldStyle");
            priceLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
            priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            priceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            priceLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(12, 16));
            content.Children.Add(priceLabel);

            var brandLabel = new Label();
            Grid.SetRow(brandLabel, 1);
            Grid.SetColumn(brandLabel, 2);
            brandLabel.SetBinding(Label.TextProperty, new Binding("BrandNameAr", stringFormat: "By {0}"));
            // The inverse alignment resources push the brand to the side opposite the price, which
            // uses the non-inverse ones.
            brandLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
            brandLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
            brandLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            brandLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(12, 16));
            brandLabel.Style = (Style)LookupStaticResource("LabelBoldStyle");
            content.Children.Add(brandLabel);

            var actions = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(actions, 3);
            Grid.SetColumn(actions, 1);
            Grid.SetColumnSpan(actions, 2);

            // FillAndExpand lets the cart button take the row's remaining width, while the wish
            // button beside it keeps a fixed square size.
            var cartButton = new Grid
            {
                HeightRequest = new OnIdiom<double> { Phone = 35, Tablet = 45 },
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cartButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");
            cartButton.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
            cartButton.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);

            var cartTap = new TapGestureRecognizer();
            // Same pattern as the card tap: the command comes from the list's context and the
            // parameter is the product.
            cartTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CategoryItemslistView));
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductToCartListCommand");
            cartTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
            cartButton.GestureRecognizers.Add(cartTap);

            var cartContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal
            };

            var cartIcon = new CachedImage
            {
                FadeAnimationEnabled = true,
                Margin = new Thickness(5),
                Opacity = 0.8,
                Source = "AddCartIcon.png",
                BackgroundColor = Color.Transparent
            };
            cartContent.Children.Add(cartIcon);

            var cartLabel = new Label
            {
                Opacity = 0.8,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = new OnIdiom<double> { Phone = 16, Tablet = 20 }
            };
            // The translate extension is asked for its Binding directly, with no service provider,
            // and that binding supplies the localized text for the key ButtonAddToCart.
            cartLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ButtonAddToCart" }).ProvideValue(null));
            cartLabel.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
            cartContent.Children.Add(cartLabel);

            cartButton.Children.Add(cartContent);
            actions.Children.Add(cartButton);

            var wishButton = new Grid
            {
                WidthRequest = new OnIdiom<double> { Phone = 35, Tablet = 45 },
                HeightRequest = new OnIdiom<double> { Phone = 35, Tablet = 45 }
            };
            wishButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
            wishButton.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
            wishButton.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

            var checkbox = new Checkbox
            {
                StyleId = "checkbox",
                IconFontSize = Device.RuntimePlatform == Device.Android ? 24d : 20d,
                ControlTemplate = (ControlTemplate)LookupStaticResource("CheckboxHeartTemplate"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // IsChecked is not stored on the product. It is computed from the product's Id by the
            // converter, so the heart state follows whatever that converter reports for the Id.
            checkbox.SetBinding(Checkbox.IsCheckedProperty, new Binding("Id")
            {
                Converter = (IValueConverter)LookupStaticResource("IsFavorietItemConverter")
            });

            var heartAnimation = new HeartAnimation { Target = checkbox };
            heartAnimation.SetValue(AnimationBase.DurationProperty, "1000");
            // The animation starts on every IsCheckedChanged event the checkbox raises, played by
            // a BeginAnimation action on the same checkbox.
            var heartTrigger = new EventTrigger { Event = "IsCheckedChanged" };
            heartTrigger.Actions.Add(new BeginAnimation { Animation = heartAnimation });
            checkbox.Triggers.Add(heartTrigger);

            var wishTap = new TapGestureRecognizer();
            wishTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: CategoryItemslistView));
            wishTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductToWishListCommand");
            wishTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
            // This recognizer is attached to the checkbox rather than to wishButton, so only taps
            // on the heart itself send the product to AddProductToWishListCommand.
            checkbox.GestureRecognizers.Add(wishTap);

            wishButton.Children.Add(checkbox);
            actions.Children.Add(wishButton);
            content.Children.Add(actions);

            productItem.Children.Add(content);

            // The list assigns the row's product as this cell's BindingContext, which then reaches
            // every binding built above.
            return new ViewCell { View = productItem };
        }

        /// <summary>
        /// Portrait and landscape get the same value, so only the device idiom changes the result.
        /// For example, (12, 16) gives 12 on a phone and 16 on a tablet. ProvideValue(null) turns
        /// the extension into a Binding, which callers apply to Label.FontSizeProperty.
        /// </summary>
        private static BindingBase OrientationFontSize(double phone, double tablet)
        {
            var size = new OnOrientationDouble
            {
                PortraitPhone = phone,
                LandscapePhone = phone,
                PortraitTablet = tablet,
                LandscapeTablet = tablet
            };
            return ((IMarkupExtension<Binding>)size).ProvideValue(null);
        }

        private object LookupStaticResource(string key)
        {
            // Page resources are checked first and may be null. A key missing from both
            // dictionaries reaches the application ResourceDictionary indexer, which throws
            // KeyNotFoundException instead of returning null.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
