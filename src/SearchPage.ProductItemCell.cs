/*
 * Builds the search page's result rows in code rather than XAML, one fresh control tree per
 * realized row: picture, name, brand, rating, an add-to-cart button and a wish-list heart. The
 * constructor hands a factory for these rows to the list's language selector, once for each name
 * field, then sets the page's view model. Every tap recognizer in a row takes the list's binding
 * context, so its command resolves on that view model, and passes the row's own item as the
 * parameter. Sizes come from the device idiom and resources come from the page first, then the
 * application.
 */
using FFImageLoading.Forms;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grial = UXDivers.Grial;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            // Must run first: ItemslistView and AutoListView only exist once the XAML has been
            // loaded.
            InitializeComponent();
            // The page's own item templates show no product; its language selector picks between
            // the built rows, each showing the name of its language.
            var selector = (LocalizationTemplateSelector)ItemslistView.ItemTemplate;
            // The lambda captures the binding path, so the English and Arabic rows share one
            // builder and differ only in which item field the name label reads.
            selector.EnglishTemplate = new DataTemplate(() => CreateProductItemCell("Name"));
            selector.ArabicTemplate = new DataTemplate(() => CreateProductItemCell("NameAr"));
            AutoListView.ItemTemplate = CreateAutoItemTemplate();
            // The tap commands bound in CreateProductItemCell are looked up on this view model,
            // reached through ItemslistView's BindingContext.
            BindingContext = new SearchViewModel(Navigation);
        }

        /// <summary>
        /// Builds one result row in code; the DataTemplate calls this once per realized cell, so
        /// every row gets its own controls and recognizers. namePath is the item's name field.
        /// </summary>
        private object CreateProductItemCell(string namePath)
        {
            // Outer card: it carries the shadow and rounded corners and holds the whole-row tap;
            // contentGrid inside it does the layout.
            var productItem = new Grid
            {
                Margin = new Thickness(10),
                RowSpacing = 2
            };
            productItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            productItem.SetValue(Grial.Effects.CornerRadiusProperty, 5d);
            productItem.SetValue(Grial.Effects.ShadowProperty, true);
            productItem.SetValue(Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.4));
            productItem.SetValue(Grial.Effects.ShadowSizeProperty, 3f);

            var itemTap = new TapGestureRecognizer();
            // Without this, the recognizer would inherit the row item as its context and find no
            // command on it; pointing it at the list's context lets GotoItemDetailsCommand resolve
            // on the page's view model.
            itemTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: ItemslistView));
            itemTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GotoItemDetailsCommand"));
            // The parameter is the card's context, the data item this row shows, so the command
            // knows which product was tapped.
            itemTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
            productItem.GestureRecognizers.Add(itemTap);

            var contentGrid = new Grid
            {
                RowSpacing = 10,
                ColumnSpacing = 10,
                Padding = new Thickness(14)
            };
            contentGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            // Column 0 matches the picture's size (100 on phone, 150 on tablet); the two star
            // columns split the rest, and every text element spans both.
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(ByIdiom(100, 150)) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Four auto rows: 0 name, 1 brand, 2 rating, 3 actions; the picture spans all four in
            // column 0.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Product picture
            var productImage = new CachedImage
            {
                FadeAnimationEnabled = true,
                WidthRequest = ByIdiom(100, 150),
                HeightRequest = ByIdiom(100, 150)
            };
            Grid.SetRow(productImage, 0);
            Grid.SetRowSpan(productImage, 4);
            // IconName goes through the page or app converter resource; the loading icon is shown
            // while the binding cannot produce a value.
            productImage.SetBinding(CachedImage.SourceProperty, new Binding("IconName")
            {
                Converter = (IValueConverter)FindResource("ImageUrlConverte"),
                FallbackValue = FindResource("LoadingIcon")
            });
            productImage.SetValue(Grial.Effects.CornerRadiusProperty, 2d);
            contentGrid.Children.Add(productImage);

            // Product name
            var nameLabel = new Label
            {
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, new Binding(namePath));
            // Size depends only on idiom, not on orientation: 14 on phones and 18 on tablets in
            // either orientation.
            nameLabel.SetBinding(Label.FontSizeProperty, ProvideBinding(new Grial.OnOrientationDouble
            {
                PortraitPhone = 14,
                LandscapePhone = 14,
                PortraitTablet = 18,
                LandscapeTablet = 18
            }));
            nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            // Alignment comes from a dynamic resource so it can follow the layout direction, which
            // matters for the Arabic rows.
            nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            contentGrid.Children.Add(nameLabel);

            // Rating
            var rating = new Rating
            {
                VerticalOptions = LayoutOptions.Center
            };
            // Rating sits in row 2, below the brand in row 1, even though it is built before the
            // brand label.
            Grid.SetRow(rating, 2);
            Grid.SetColumn(rating, 1);
            Grid.SetColumnSpan(rating, 2);
            rating.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
            // Out of 5, so a TotalRates of 3.5 fills three and a half of five marks.
            rating.SetValue(Rating.MaxProperty, 5d);
            rating.SetBinding(Rating.ValueProperty, new Binding("TotalRates"));
            contentGrid.Children.Add(rating);

            // Brand
            var brandLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("LabelBoldStyle")
            };
            Grid.SetRow(brandLabel, 1);
            Grid.SetColumn(brandLabel, 1);
            Grid.SetColumnSpan(brandLabel, 2);
            // The format wraps the brand, so a BrandName of "B" shows as "By B".
            brandLabel.SetBinding(Label.TextProperty, new Binding("BrandName", stringFormat: "By {0}"));
            brandLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            brandLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            brandLabel.SetBinding(Label.FontSizeProperty, ProvideBinding(new Grial.OnOrientationDouble
            {
                PortraitPhone = 12,
                LandscapePhone = 12,
                PortraitTablet = 16,
                LandscapeTablet = 16
            }));
            contentGrid.Children.Add(brandLabel);

            // Row 3 holds the cart button, which stretches, and the fixed-size heart beside it.
            var actionsStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(actionsStack, 3);
            Grid.SetColumn(actionsStack, 1);
            Grid.SetColumnSpan(actionsStack, 2);

            // Add to cart button
            var cartButton = new Grid
            {
                HeightRequest = ByIdiom(35, 45),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0)
            };
            cartButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");
            cartButton.SetValue(Grial.Effects.CornerRadiusProperty, 5d);
            cartButton.SetValue(Grial.Effects.ShadowProperty, true);

            var cartTap = new TapGestureRecognizer();
            // Same binding pattern as the row tap: the list's context supplies
            // AddProductToCartListCommand and the row item is the parameter.
            cartTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: ItemslistView));
            cartTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToCartListCommand"));
            cartTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
            cartButton.GestureRecognizers.Add(cartTap);

            var cartContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 3,
                Orientation = StackOrientation.Horizontal
            };

            // A fixed local file, not bound to the item, so every row shows the same cart icon.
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
                FontSize = ByIdiom(16, 20)
            };
            // The text comes from the translation key and is bound, not set once, so the translate
            // extension supplies the value for the current language.
            cartLabel.SetBinding(Label.TextProperty, ProvideBinding(new Grial.TranslateExtension { Key = "ButtonAddToCart" }));
            cartLabel.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
            cartContent.Children.Add(cartLabel);

            cartButton.Children.Add(cartContent);
            actionsStack.Children.Add(cartButton);

            // Wish list toggle
            var favoriteButton = new Grid
            {
                WidthRequest = ByIdiom(35, 45),
                HeightRequest = ByIdiom(35, 45)
            };
            favoriteButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
            favoriteButton.SetValue(Grial.Effects.CornerRadiusProperty, 5d);
            // The inverse of the rating's alignment resource, so the heart can sit on the far side
            // of the row from where the text starts.
            favoriteButton.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

            var checkbox = new Grial.Checkbox
            {
                IconFontSize = Device.RuntimePlatform == Device.Android ? 24d : 20d,
                ControlTemplate = (ControlTemplate)FindResource("CheckboxHeartTemplate"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // IsChecked is derived from the item's Id through the converter, so the heart state
            // comes from the converter and not from a field on the item.
            checkbox.SetBinding(Grial.Checkbox.IsCheckedProperty, new Binding("Id")
            {
                Converter = (IValueConverter)FindResource("IsFavorietItemConverter")
            });

            // The animation starts whenever IsChecked changes, both when the user taps the heart
            // and when the converted binding value changes.
            var heartTrigger = new Xamarin.Forms.EventTrigger { Event = "IsCheckedChanged" };
            heartTrigger.Actions.Add(new BeginAnimation
            {
                Animation = new HeartAnimation
                {
                    Duration = "1000",
                    Target = checkbox
                }
            });
            checkbox.Triggers.Add(heartTrigger);

            // Attached to the checkbox rather than the favorite grid, so only taps on the heart
            // itself run AddProductToWishListCommand with the row item.
            var wishTap = new TapGestureRecognizer();
            wishTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: ItemslistView));
            wishTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToWishListCommand"));
            wishTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
            checkbox.GestureRecognizers.Add(wishTap);

            favoriteButton.Children.Add(checkbox);
            actionsStack.Children.Add(favoriteButton);
            contentGrid.Children.Add(actionsStack);

            productItem.Children.Add(contentGrid);

            // A new ViewCell wraps the card each time the template runs, so no controls are shared
            // between rows.
            return new ViewCell { View = productItem };
        }

        private static double ByIdiom(double phone, double tablet)
        {
            // The OnIdiom value converts to a double for the running device, e.g. ByIdiom(35, 45)
            // gives 35 on a phone and 45 on a tablet.
            return new OnIdiom<double> { Phone = phone, Tablet = tablet };
        }

        private static BindingBase ProvideBinding(IMarkupExtension<Binding> extension)
        {
            // Turns a markup extension into a binding usable from code, as for the orientation
            // font sizes and the translated cart label.
            return extension.ProvideValue(null);
        }

        private object FindResource(string key)
        {
            // Page resources take precedence; a key missing from both dictionaries yields null,
            // which the casts above pass through as null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            return null;
        }
    }
}
