/*
 * Builds, in code, the item template for the page's ProductList. Each item is a rounded, shadowed
 * card grid with the product image in the top row and a details stack in the bottom row. The
 * details stack holds a row of two round buttons (a favourite heart and add-to-cart), then the
 * name, price, brand and rating. Every tap recognizer gets its command from the list's
 * BindingContext and passes the card's BindingContext, the product shown, as the parameter.
 * Colours and alignments come from dynamic application resources, so a theme or layout-direction
 * resource change reaches cards already built.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamanimation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class ItemsCategoriesPage : ContentPage
    {
        #region Constructor
        public ItemsCategoriesPage()
        {
            // InitializeComponent loads the page's XAML and assigns named elements, so ProductList
            // is only used after this call.
            InitializeComponent();

            // The lambda runs once per generated item, so each card gets its own view tree,
            // recognizers and trigger. Only the resource lookups and the culture check below are
            // evaluated again for every card.
            this.ProductList.ItemTemplate = new DataTemplate(() =>
            {
                // OnIdiom picks 350 on phone and 500 on tablet and converts implicitly to the
                // double HeightRequest needs.
                var productItem = new Grid
                {
                    StyleId = "Product",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = new OnIdiom<double>
                    {
                        Phone = 350,
                        Tablet = 500,
                    },
                    Padding = 10
                };
                // Grial effects round the corners to 10 and add a shadow; on iOS the shadow is
                // black at 20% alpha.
                productItem.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
                productItem.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                productItem.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
                // A dynamic resource, unlike a one-time SetValue, keeps the card tied to
                // "BasePageColor" if that resource is replaced later.
                productItem.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");

                // Row 0 is fixed for the image at 160 on phone and 220 on tablet. The star row
                // below takes the rest: on phone, 350 minus 20 of padding minus 160 leaves about
                // 170, less row spacing.
                productItem.RowDefinitions.Add(
                    new RowDefinition
                    {
                        Height = new OnIdiom<GridLength>
                        {
                            Phone = 160,
                            Tablet = 220,
                        }
                    }
                );
                productItem.RowDefinitions.Add(
                    new RowDefinition
                    {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                    }
                );

                var tapProductRecognizer = new TapGestureRecognizer();
                // The recognizer's BindingContext is taken from the list rather than the card, so
                // the plain path "ItemSelectedCommand" resolves on the page's view model and not
                // on the product.
                tapProductRecognizer.SetBinding(BindableObject.BindingContextProperty,
                    new Binding { Source = this.ProductList, Path = "BindingContext" });
                // The command parameter is the card's own BindingContext, which is the product
                // item this card displays.
                tapProductRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding { Source = productItem, Path = "BindingContext" });
                tapProductRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "ItemSelectedCommand");

                productItem.GestureRecognizers.Add(tapProductRecognizer);

                // No Grid.SetRow is called for the image, so it stays in row 0.
                var productImage = new CachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = 5
                };
                // IconName passes through the "ImageUrlConverte" resource. "LoadingIcon" is shown
                // when the binding cannot produce a value. A resource key that is absent makes the
                // ResourceDictionary indexer throw, which fails template creation.
                productImage.SetBinding(CachedImage.SourceProperty,
                    new Binding
                    {
                        Converter = (IValueConverter)Application.Current.Resources["ImageUrlConverte"],
                        FallbackValue = Application.Current.Resources["LoadingIcon"],
                        Path = "IconName"
                    });
                productItem.Children.Add(productImage);

                var detailsLayout = new StackLayout
                {
                    Padding = 10,
                    Spacing = 10,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                Grid.SetRow(detailsLayout, 1);
                // On iOS, only the left and right safe-area insets become padding, so a landscape
                // notch does not cover the text.
                detailsLayout.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty,
                    IOSSafeArea.Left | IOSSafeArea.Right);

                var actionsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 8,
                    VerticalOptions = LayoutOptions.Start
                };

                // Both button wrappers use these sizes, together with the matching radius below.
                double imageSize = new OnIdiom<double>
                {
                    Phone = 40,
                    Tablet = 50,
                };

                double cornerRadius = new OnIdiom<double>
                {
                    Phone = 20,
                    Tablet = 25,
                };

                var favoritWrapper = new Grid
                {
                    WidthRequest = imageSize,
                    HeightRequest = imageSize
                };
                favoritWrapper.SetDynamicResource(Grid.BackgroundColorProperty, "MainWrapperBackgroundColor");
                // The corner radius is half of imageSize (20 of 40 on phone, 25 of
                // 50 on tablet), which turns the square wrapper into a circle.
                favoritWrapper.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, cornerRadius);
                // Taking HorizontalOptions from a resource lets the wrapper follow the current
                // layout direction.
                favoritWrapper.SetDynamicResource(Grid.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

                //favorit checkbox
                var favoritCheckbox = new Checkbox()
                {
                    IconFontSize = new OnPlatform<double>()
                    {
                        Android = 24,
                        iOS = 20,
                    },
                    ControlTemplate = (ControlTemplate)Application.Current.Resources[
                        "CheckboxHeartTemplate"],
                    StyleId = "checkbox",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                // The checked state is computed by a converter from the item's Id, not read from a
                // flag on the item.
                favoritCheckbox.SetBinding(
                    Checkbox.IsCheckedProperty,
                    new Binding
                    {
                        Converter = (IValueConverter)Application.Current.Resources["IsFavorietItemConverter"],
                        Path = "Id"
                    }
                );

                // The heart animation targets the checkbox itself, with Duration passed as the
                // string "1000".
                var animationTriggerAction = new BeginAnimation()
                {
                    Animation = new HeartAnimation { Duration = "1000", Target = favoritCheckbox }
                };

                // The trigger fires on every IsCheckedChanged event, so both checking and
                // unchecking play the animation.
                var eventTrigger = new EventTrigger()
                {
                    Event = "IsCheckedChanged",
                };
                eventTrigger.Actions.Add(animationTriggerAction);
                favoritCheckbox.Triggers.Add(eventTrigger);

                var favoritTapRecognizer = new TapGestureRecognizer();
                // This follows the same pattern as the card tap: the command comes from the view
                // model and the parameter is the product. The heart sits inside the card, so both
                // recognizers are attached to overlapping areas.
                favoritTapRecognizer.SetBinding(BindableObject.BindingContextProperty,
                    new Binding { Source = this.ProductList, Path = "BindingContext" });
                favoritTapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductToWishListCommand");
                favoritTapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding { Source = productItem, Path = "BindingContext" });
                favoritCheckbox.GestureRecognizers.Add(favoritTapRecognizer);

                favoritWrapper.Children.Add(favoritCheckbox);
                actionsLayout.Children.Add(favoritWrapper);

                var addToCartWrapper = new Grid
                {
                    WidthRequest = imageSize,
                    HeightRequest = imageSize
                };
                addToCartWrapper.SetDynamicResource(Grid.BackgroundColorProperty, "MainWrapperBackgroundColor");
                addToCartWrapper.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, cornerRadius);
                addToCartWrapper.SetDynamicResource(Grid.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

                // This recognizer is attached to the whole wrapper grid, so a tap anywhere in the
                // round button runs AddProductToCartListCommand with the product.
                var addToCartRecognizer = new TapGestureRecognizer();
                addToCartRecognizer.SetBinding(BindableObject.BindingContextProperty,
                    new Binding { Source = this.ProductList, Path = "BindingContext" });
                addToCartRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "AddProductToCartListCommand");
                addToCartRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding { Source = productItem, Path = "BindingContext" });
                addToCartWrapper.GestureRecognizers.Add(addToCartRecognizer);

                var addToCartImage = new SvgCachedImage()
                {
                    FadeAnimationEnabled = true,
                    Margin = 5,
                    Opacity = 0.8,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(
                        "resource://draritra.Resources.AddCartIcon.svg?assembly=draritra"),
                    BackgroundColor = Color.Transparent,
                };

                addToCartWrapper.Children.Add(addToCartImage);
                actionsLayout.Children.Add(addToCartWrapper);
                // The actions row is added to the details stack first, so it appears above the
                // text labels.
                detailsLayout.Children.Add(actionsLayout);


                var productNameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                productNameLabel.SetBinding(Label.FontSizeProperty,
                    ((IMarkupExtension<Binding>)new OnOrientationDouble
                    {
                        PortraitPhone = 14,
                        LandscapePhone = 14,
                        PortraitTablet = 18,
                        LandscapeTablet = 18
                    }).ProvideValue(null));

                productNameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty,
                    "LayoutDirectionHorizontalTextAlignment");
                productNameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

                // The property path is chosen when the card is built: NameAr when the current
                // culture's layout direction is Rtl, otherwise Name. Cards built before a culture
                // change keep the path they were given.
                productNameLabel.SetBinding(Label.TextProperty, CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.Rtl ? "NameAr" : "Name");
                detailsLayout.Children.Add(productNameLabel);

                var productPriceLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = false,
                };
                productPriceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty,
                    "LayoutDirectionHorizontalTextAlignment");
                productPriceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                productPriceLabel.SetBinding(Label.TextProperty,
                    new Binding
                    {
                        StringFormat = "EGP {0:0.##}",
                        Path = "ItemPrice",
                    });
                productPriceLabel.SetBinding(Label.FontSizeProperty,
                    ((IMarkupExtension<Binding>)new OnOrientationDouble
                    {
                        PortraitPhone = 12,
                        LandscapePhone = 12,
                        PortraitTablet = 16,
                        LandscapeTablet = 16
                    }).ProvideValue(null));
                detailsLayout.Children.Add(productPriceLabel);

                var productBrand = new Label
                {
                    Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                productBrand.SetBinding(Label.FontSizeProperty,
                    ((IMarkupExtension<Binding>)new OnOrientationDouble
                    {
                        PortraitPhone = 12,
                        LandscapePhone = 12,
                        PortraitTablet = 16,
                        LandscapeTablet = 16
                    }).ProvideValue(null));
                // This reads the brand from the item's BrandName; a value of "Nova" is shown as
                // "By Nova".
                productBrand.SetBinding(Label.TextProperty, new Binding { StringFormat = "By {0}", Path ="BrandName" });
                productBrand.SetDynamicResource(Label.HorizontalTextAlignmentProperty,
                    "LayoutDirectionHorizontalTextAlignment");
                productBrand.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

                detailsLayout.Children.Add(productBrand);


                var ratingControl = new Rating()
                {
                    VerticalOptions = LayoutOptions.Center
                };
                ratingControl.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
                // Max is set to 5d; the explicit double literal matters because SetValue does not
                // convert an int to the bindable property's type.
                ratingControl.SetValue(Rating.MaxProperty, 5d);
                // Value is bound to the item's TotalRates.
                ratingControl.SetBinding(Rating.ValueProperty, "TotalRates");

                detailsLayout.Children.Add(ratingControl);

                // The details stack was placed in row 1 by the SetRow call above, before it is
                // added to the card.
                productItem.Children.Add(detailsLayout);


                // The card grid is returned as the root view the template produces for each item.
                return productItem;
            });
        }


        #endregion
    }
}
