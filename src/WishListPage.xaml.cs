/*
 * Shows the wish list in a list view whose rows come from a localization template selector: one
 * row template is loaded through WishItemTemplate and the other is built entirely in code by
 * CreateWishItemCell. The page's binding context is a WishListViewModel. Each code-built row
 * reaches that view model's commands by borrowing the list view's binding context, and passes its
 * own data item as the command parameter. Selecting a row or tapping the search or cart icons
 * pushes another page onto the navigation stack. Two helpers support the code-built row: one
 * resolves resources from the page first and then the application, and the other applies
 * orientation-dependent font sizes by running a Grial markup extension outside XAML.
 */
using System;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WishListPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates wishlistView and loads the page
        /// Resources that the next lines read.
        /// </summary>
        public WishListPage()
        {
            InitializeComponent();
            // The XAML's own row templates bind fields Item lacks; the rows are the code-built cells.
            var selector = (LocalizationTemplateSelector)Resources["FavouritLangTemplateSelector"];
            // WishItemTemplate is given the list view and the page as parent values, and
            // LoadDataTemplate is passed as the factory, so it is called for each row the list
            // realizes.
            selector.EnglishTemplate = new DataTemplate(new WishItemTemplate { parentValues = new object[] { wishlistView, this }, root = this }.LoadDataTemplate);
            // CreateWishItemCell is likewise a factory, so every row gets its own freshly built
            // cell and bindings.
            selector.ArabicTemplate = new DataTemplate(CreateWishItemCell);
            BindingContext = new WishListViewModel(Navigation);
        }

        /// <summary>
        /// The selected item is cast with `as`, so a selection that is not an Item reaches
        /// ProductDetailPage as null.
        /// </summary>
        public async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            await Navigation.PushAsync(new ProductDetailPage(((ListView)sender).SelectedItem as Item));
        }

        private async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }

        private async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }

        /// <summary>
        /// Builds one row: an image column with a round add-to-cart button, then name and remove
        /// icon, price and brand, description, and rating stacked in four auto-height rows beside
        /// it.
        /// </summary>
        private ViewCell CreateWishItemCell()
        {
            var wishItem = new Grid
            {
                StyleId = "WishItem",
                Margin = new Thickness(10)
            };
            wishItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            // The Grial effects give the card a 5-unit corner radius and a 3-unit shadow; on iOS
            // the shadow is black at 0.4 alpha.
            wishItem.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
            wishItem.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            wishItem.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0d, 0d, 0d, 0.4000000059604645));
            wishItem.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);

            var content = new Grid
            {
                RowSpacing = 10,
                ColumnSpacing = 10,
                Padding = new Thickness(14)
            };
            Grid.SetRow(content, 0);
            Grid.SetColumn(content, 0);
            content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            // The image column is fixed at 100 on phones and 150 on tablets; the two star columns
            // split the remaining width equally between price and brand.
            content.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new OnIdiom<GridLength> { Phone = new GridLength(100), Tablet = new GridLength(150) }
            });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Product image with the add-to-cart button
            var imageGrid = new Grid();
            Grid.SetRow(imageGrid, 0);
            // Spanning all four rows keeps the image beside every text row instead of inside the
            // first one.
            Grid.SetRowSpan(imageGrid, 4);

            var productImage = new CachedImage
            {
                FadeAnimationEnabled = true,
                Aspect = Aspect.AspectFit,
                HeightRequest = 100
            };
            // IconName passes through the page or app ImageUrlConverte converter, and LoadingIcon
            // is shown when the binding cannot produce a value.
            productImage.SetBinding(CachedImage.SourceProperty, new Binding("IconName", converter: (IValueConverter)FindResource("ImageUrlConverte"))
            {
                FallbackValue = FindResource("LoadingIcon")
            });
            productImage.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
            imageGrid.Children.Add(productImage);

            var addToCartButton = new Grid
            {
                WidthRequest = new OnIdiom<double> { Phone = 40, Tablet = 50 },
                HeightRequest = new OnIdiom<double> { Phone = 40, Tablet = 50 },
                VerticalOptions = LayoutOptions.End
            };
            addToCartButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
            // The radius is half the button size (20 of 40 on phones, 25 of 50 on tablets), which
            // draws a circle; casting the OnIdiom picks the value for the current device.
            addToCartButton.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, (double)new OnIdiom<double> { Phone = 20, Tablet = 25 });
            addToCartButton.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

            var addToCartTap = new TapGestureRecognizer();
            // Binding the recognizer's own context to the list view's context makes the command
            // path below resolve on the page view model rather than on the row item.
            addToCartTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: wishlistView));
            addToCartTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToCartListCommand"));
            // wishItem inherits the ViewCell's binding context, which is the row's data item, so
            // that item becomes the command parameter.
            addToCartTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: wishItem));
            addToCartButton.GestureRecognizers.Add(addToCartTap);

            var cartIcon = new SvgCachedImage
            {
                FadeAnimationEnabled = true,
                Margin = new Thickness(5),
                Opacity = 0.8,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            // The converter turns the embedded-resource URI string into an image source for the
            // SVG icon.
            cartIcon.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://draritra.Resources.AddCartIcon.svg?assembly=draritra"));
            addToCartButton.Children.Add(cartIcon);

            imageGrid.Children.Add(addToCartButton);
            content.Children.Add(imageGrid);

            // Name and remove-from-wish-list icon
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(header, 0);
            Grid.SetColumn(header, 1);
            Grid.SetColumnSpan(header, 2);

            var nameLabel = new Label
            {
                Style = (Style)FindResource("LabelBoldStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "NameAr");
            // Font size comes from the orientation extension: 14 on phones, 18 on tablets in
            // either orientation.
            SetOrientationBinding(nameLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 14,
                LandscapePhone = 14,
                PortraitTablet = 18,
                LandscapeTablet = 18
            });
            nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            header.Children.Add(nameLabel);

            // The glyph is drawn with the FontIconFill style's icon font.
            var removeIcon = new Label
            {
                Margin = new Thickness(0),
                WidthRequest = new OnIdiom<double> { Phone = 50, Tablet = 60 },
                Text = "\uEA14",
                Style = (Style)FindResource("FontIconFill"),
                VerticalTextAlignment = TextAlignment.Center
            };
            removeIcon.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
            removeIcon.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
            SetOrientationBinding(removeIcon, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 24,
                LandscapePhone = 24,
                PortraitTablet = 28,
                LandscapeTablet = 28
            });

            // Same context-borrowing pattern as the cart button, but bound to the remove command.
            var removeTap = new TapGestureRecognizer();
            removeTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: wishlistView));
            removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("RemoveProductToWishListCommand"));
            removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: wishItem));
            removeIcon.GestureRecognizers.Add(removeTap);
            header.Children.Add(removeIcon);

            content.Children.Add(header);

            // Price
            var priceLabel = new Label
            {
                IsVisible = false,
                Style = (Style)FindResource("LabelBoldStyle")
            };
            Grid.SetRow(priceLabel, 1);
            Grid.SetColumn(priceLabel, 1);
            priceLabel.SetBinding(Label.TextProperty, new Binding("ItemPrice", stringFormat: "EGP {0:0.##}"));
            priceLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
            priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            priceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            SetOrientationBinding(priceLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 12,
                LandscapePhone = 12,
                PortraitTablet = 16,
                LandscapeTablet = 16
            });
            content.Children.Add(priceLabel);

            // Brand
            var brandLabel = new Label
            {
                Style = (Style)FindResource("LabelBoldStyle")
            };
            Grid.SetRow(brandLabel, 1);
            Grid.SetColumn(brandLabel, 2);
            brandLabel.SetBinding(Label.TextProperty, "BrandNameAr");
            // The inverse layout-direction resources push the brand to the opposite edge from the
            // price in the same row.
            brandLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
            brandLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
            brandLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            SetOrientationBinding(brandLabel, Label.FontSizeProperty, new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 12,
                LandscapePhone = 12,
                PortraitTablet = 16,
                LandscapeTablet = 16
            });
            content.Children.Add(brandLabel);

            // Description
            var descriptionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 16 }
            };
            Grid.SetRow(descriptionLabel, 2);
            Grid.SetColumn(descriptionLabel, 1);
            // Spanning columns 1 and 2 lets the description use the full text width under the
            // price and brand.
            Grid.SetColumnSpan(descriptionLabel, 2);
            descriptionLabel.SetBinding(Label.TextProperty, "DescriptionAr");
            descriptionLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            content.Children.Add(descriptionLabel);

            // Rating
            var rating = new Rating
            {
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(rating, 3);
            Grid.SetColumn(rating, 1);
            rating.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
            // The rating scale is fixed at 5, and TotalRates sets how much of it is filled.
            rating.SetValue(Rating.MaxProperty, 5d);
            rating.SetBinding(Rating.ValueProperty, "TotalRates");
            content.Children.Add(rating);

            wishItem.Children.Add(content);

            // The outer grid becomes the cell's view, so it and all its children inherit the
            // cell's data item as binding context.
            return new ViewCell { View = wishItem };
        }

        /// <summary>
        /// Page resources are checked first so page-level keys override application ones.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // The application dictionary's indexer throws when the key is in neither dictionary,
            // so every key used above must exist in one of them.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// OnOrientationDouble is normally used from XAML; here it is asked directly for a Binding,
        /// which is then applied to the target property.
        /// </summary>
        private static void SetOrientationBinding(BindableObject target, BindableProperty property, UXDivers.Grial.OnOrientationDouble value)
        {
            // ProvideValue receives a provider that exposes the target object and property, since
            // no XAML parser supplies one in code.
            var binding = ((IMarkupExtension<Binding>)value).ProvideValue(new ValueTargetProvider(target, property));
            target.SetBinding(property, binding);
        }

        /// <summary>
        /// A minimal service provider that answers only the target-object and target-property
        /// lookup a markup extension may ask for.
        /// </summary>
        private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public ValueTargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Every other service type yields null, so the extension gets no further services
                // here.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
