/*
 * Builds, entirely in code, the visual tree for one product card: a Grid whose top row shows the
 * item's image and whose bottom row holds favorite and cart buttons, then name, price, brand and
 * rating. Per-item values are bindings against the card's own BindingContext. The three tap
 * gestures instead take their BindingContext from an element named "ProductList", so their
 * commands resolve on that element's context while the product item is passed as the parameter.
 * Named elements and static resources are found through parentValues, which must be set before
 * LoadDataTemplate runs, because both lookup helpers loop over it.
 */
namespace draritra
{
    #region Usings

    using System.Collections.Generic;
    using System.Linq;
    using Xamanimation;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Internals;

    #endregion

    public partial class ItemsCategoriesPage : ContentPage
    {
        private sealed partial class ProductListItemTemplate
        {
            /// <summary>
            /// Objects searched in array order by FindByName and FindStaticResource, and appended
            /// after the in-card element chain in ProvideOrientationBinding; a null array makes
            /// those loops throw.
            /// </summary>
            internal object[] parentValues;
            internal ItemsCategoriesPage root;

            /// <summary>
            /// Each call creates a fresh tree with its own name scope, so every list row gets
            /// separate elements; the root Grid is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var product = new Grid();
                var checkbox = new UXDivers.Grial.Checkbox();
                // The scope is attached to the card's root, so "Product" and "checkbox" resolve
                // per card; "ProductList" is not registered here and must come from an ancestor
                // scope.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(product, nameScope);
                nameScope.RegisterName("Product", product);
                // StyleId is filled with the registered name only when nothing has set it yet.
                if (product.StyleId == null)
                    product.StyleId = "Product";
                nameScope.RegisterName("checkbox", checkbox);
                if (checkbox.StyleId == null)
                    checkbox.StyleId = "checkbox";

                product.HorizontalOptions = LayoutOptions.FillAndExpand;
                // The OnIdiom value converts to double by device idiom, e.g. 350 on a phone and
                // 500 on a tablet.
                product.HeightRequest = new OnIdiom<double> { Phone = 350, Tablet = 500 };
                product.Padding = new Thickness(10);
                product.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
                product.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                product.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
                product.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
                // Row 0 is a fixed 160 (phone) or 220 (tablet) for the image; the star row gets
                // what is left, e.g. on a phone the 330 inner height (350 minus 2×10 padding) less
                // 160 and the grid's row spacing.
                product.RowDefinitions.Add(new RowDefinition
                {
                    Height = new OnIdiom<GridLength> { Phone = new GridLength(160), Tablet = new GridLength(220) }
                });
                product.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var itemTapGesture = new TapGestureRecognizer();
                // Without this BindingContext binding, the relative "ItemSelectedCommand" path
                // would resolve on the product item; FindByName throws KeyNotFoundException if no
                // scope knows "ProductList".
                itemTapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: FindByName(nameScope, "ProductList")));
                // The parameter is the card's own BindingContext, i.e. the product item the row is
                // showing.
                itemTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: product));
                itemTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemSelectedCommand"));
                product.GestureRecognizers.Add(itemTapGesture);

                var icon = new FFImageLoading.Forms.CachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = new Thickness(5)
                };
                // A missing resource key makes FindStaticResource throw, and a resource of the
                // wrong type fails the cast; FallbackValue is shown while the binding cannot
                // produce a value.
                icon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("IconName")
                {
                    Converter = (IValueConverter)FindStaticResource("ImageUrlConverte"),
                    FallbackValue = FindStaticResource("LoadingIcon")
                });
                // No row is set, so the icon sits in row 0.
                product.Children.Add(icon);

                var details = new StackLayout
                {
                    Padding = new Thickness(10),
                    Spacing = 10,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // Row 1 is the star row; EndAndExpand pushes the details to its bottom.
                Grid.SetRow(details, 1);
                details.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, UXDivers.Grial.IOSSafeArea.Top | UXDivers.Grial.IOSSafeArea.Bottom);

                var actions = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 8,
                    VerticalOptions = LayoutOptions.Start
                };

                var favoriteContainer = new Grid
                {
                    WidthRequest = new OnIdiom<double> { Phone = 40, Tablet = 50 },
                    HeightRequest = new OnIdiom<double> { Phone = 40, Tablet = 50 }
                };
                favoriteContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
                // The cast evaluates the OnIdiom immediately; a radius of half the 40 or 50 size
                // makes the container a circle.
                favoriteContainer.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, (double)new OnIdiom<double> { Phone = 20, Tablet = 25 });
                // Bound as a dynamic resource, so a runtime change of that resource re-aligns the
                // button.
                favoriteContainer.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

                // 24 on Android, 20 on iOS, and 0 on any other platform.
                checkbox.IconFontSize = Device.RuntimePlatform == Device.Android ? 24d : Device.RuntimePlatform == Device.iOS ? 20d : 0d;
                checkbox.ControlTemplate = (ControlTemplate)FindStaticResource("CheckboxHeartTemplate");
                // The checked state is computed from the item's Id through the converter, not
                // stored on the checkbox.
                checkbox.SetBinding(UXDivers.Grial.Checkbox.IsCheckedProperty, new Binding("Id", converter: (IValueConverter)FindStaticResource("IsFavorietItemConverter")));
                checkbox.VerticalOptions = LayoutOptions.Center;
                checkbox.HorizontalOptions = LayoutOptions.Center;

                var heartAnimation = new HeartAnimation
                {
                    Duration = "1000",
                    Target = checkbox
                };
                // The heart animation starts whenever the checkbox raises IsCheckedChanged.
                var favoriteTrigger = new EventTrigger { Event = "IsCheckedChanged" };
                favoriteTrigger.Actions.Add(new BeginAnimation { Animation = heartAnimation });
                checkbox.Triggers.Add(favoriteTrigger);

                // This gesture is attached to the checkbox itself, while the cart gesture below is
                // attached to the whole container.
                var favoriteTapGesture = new TapGestureRecognizer();
                favoriteTapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: FindByName(nameScope, "ProductList")));
                favoriteTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToWishListCommand"));
                favoriteTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: product));
                checkbox.GestureRecognizers.Add(favoriteTapGesture);
                favoriteContainer.Children.Add(checkbox);
                actions.Children.Add(favoriteContainer);

                var cartContainer = new Grid
                {
                    WidthRequest = new OnIdiom<double> { Phone = 40, Tablet = 50 },
                    HeightRequest = new OnIdiom<double> { Phone = 40, Tablet = 50 }
                };
                cartContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
                cartContainer.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, (double)new OnIdiom<double> { Phone = 20, Tablet = 25 });
                cartContainer.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

                var cartTapGesture = new TapGestureRecognizer();
                cartTapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: FindByName(nameScope, "ProductList")));
                cartTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToCartListCommand"));
                cartTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: product));
                // Attaching to the container lets taps anywhere in the 40 or 50 circle run the
                // cart command.
                cartContainer.GestureRecognizers.Add(cartTapGesture);

                var cartIcon = new FFImageLoading.Svg.Forms.SvgCachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = new Thickness(5),
                    Opacity = 0.8
                };
                // The SVG is loaded from an embedded resource in the draritra assembly; renaming
                // the file or the assembly breaks this string without a compile error.
                cartIcon.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://draritra.Resources.AddCartIcon.svg?assembly=draritra"));
                cartIcon.BackgroundColor = Color.Transparent;
                cartContainer.Children.Add(cartIcon);
                actions.Children.Add(cartContainer);
                // Actions are added first, so the buttons appear above the name, price, brand and
                // rating.
                details.Children.Add(actions);

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // The target chain passed is label, details, card; the resulting binding gives 14
                // on phones and 18 on tablets in either orientation.
                nameLabel.SetBinding(Label.FontSizeProperty, ProvideOrientationBinding(
                    new UXDivers.Grial.OnOrientationDouble { PortraitPhone = 14, LandscapePhone = 14, PortraitTablet = 18, LandscapeTablet = 18 },
                    Label.FontSizeProperty, nameScope, nameLabel, details, product));
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.MaxLines = 2;
                nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                details.Children.Add(nameLabel);

                var priceLabel = new Label();
                // "0.##" keeps up to two decimals: 12 shows as "12", 12.5 as "12.5", 12.345 as
                // "12.35".
                priceLabel.SetBinding(Label.TextProperty, new Binding("ItemPrice", stringFormat: "{0:0.##} ج.م"));
                // Hidden, so the StackLayout reserves no space for it while the binding still
                // updates its text.
                priceLabel.IsVisible = false;
                priceLabel.Style = (Style)FindStaticResource("LabelBoldStyle");
                priceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                priceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                priceLabel.SetBinding(Label.FontSizeProperty, ProvideOrientationBinding(
                    new UXDivers.Grial.OnOrientationDouble { PortraitPhone = 12, LandscapePhone = 12, PortraitTablet = 16, LandscapeTablet = 16 },
                    Label.FontSizeProperty, nameScope, priceLabel, details, product));
                details.Children.Add(priceLabel);

                var brandLabel = new Label();
                // For a BrandNameAr of "X" the text becomes "By X".
                brandLabel.SetBinding(Label.TextProperty, new Binding("BrandNameAr", stringFormat: "By {0}"));
                brandLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                brandLabel.Style = (Style)FindStaticResource("LabelBoldStyle");
                brandLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                brandLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                brandLabel.SetBinding(Label.FontSizeProperty, ProvideOrientationBinding(
                    new UXDivers.Grial.OnOrientationDouble { PortraitPhone = 12, LandscapePhone = 12, PortraitTablet = 16, LandscapeTablet = 16 },
                    Label.FontSizeProperty, nameScope, brandLabel, details, product));
                details.Children.Add(brandLabel);

                var rating = new Rating();
                rating.VerticalOptions = LayoutOptions.Center;
                rating.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
                // Max is fixed at 5 while the value comes from the item's TotalRates.
                rating.SetValue(Rating.MaxProperty, 5d);
                rating.SetBinding(Rating.ValueProperty, new Binding("TotalRates"));
                details.Children.Add(rating);

                product.Children.Add(details);
                return product;
            }

            /// <summary>
            /// Checks the card's own scope first, then the scope of each BindableObject in
            /// parentValues in order, returning the first hit; other entries are skipped and no
            /// match throws.
            /// </summary>
            private object FindByName(INameScope nameScope, string name)
            {
                var found = nameScope.FindByName(name);
                if (found != null)
                    return found;
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                throw new KeyNotFoundException($"Can not find the object referenced by {name}");
            }

            /// <summary>
            /// Only parentValues elements and the application are searched, never the card's own
            /// elements; the first VisualElement holding the key wins, then Application.Current if
            /// it exists, else it throws.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement provider && provider.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Wraps the target element, its in-card ancestors and the outer parents in a XAML
            /// service provider, so the orientation extension can see which object and property it
            /// serves and returns a Binding that supplies the orientation-specific value.
            /// </summary>
            private Binding ProvideOrientationBinding(UXDivers.Grial.OnOrientationDouble extension, BindableProperty property, INameScope nameScope, params object[] targetAndParents)
            {
                var services = new XamlServiceProvider();
                // The concatenation order puts the target first and the outermost parents last,
                // matching a walk from the element upward.
                var valueTarget = new SimpleValueTargetProvider(targetAndParents.Concat(parentValues).ToArray(), property, nameScope);
                services.Add(typeof(IProvideValueTarget), valueTarget);
                // The same provider also answers IReferenceProvider, so name lookups by the
                // extension use this card's name scope.
                services.Add(typeof(IReferenceProvider), valueTarget);
                return ((IMarkupExtension<Binding>)extension).ProvideValue(services);
            }
        }
    }
}
