/*
 * Builds, in code, the list row for one wish-list entry: a rounded, shadowed card with the product
 * image and an overlaid cart button, then the name with a remove icon, price, brand, description
 * and rating. LoadDataTemplate creates a new ViewCell with its own name scope on every call and
 * binds item fields by path, so each row shows whatever item becomes its binding context.
 * FindStaticResource and FindReference both search parentValues in order and throw
 * KeyNotFoundException when nothing matches, so parentValues must be filled before any cell is
 * built. SetOrientationFontSize gives labels a font size chosen by device idiom.
 */
#pragma warning disable 1591

namespace draritra {
    
    
    public partial class WishListPage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class WishItemTemplate {
            /// <summary>
            /// Objects searched, first to last, for static resources and named elements; an earlier
            /// entry wins when two hold the same key. If this is null, the foreach in either lookup
            /// throws NullReferenceException.
            /// </summary>
            internal object[] parentValues;
            internal WishListPage root;
            
            /// <summary>
            /// Called once per row, returning a new cell each time, so no view is shared between
            /// rows. It calls FindStaticResource and FindReference while building, so a missing key
            /// or the missing name "wishlistView" aborts the whole cell with KeyNotFoundException.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.ViewCell cell = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.Internals.INameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                // Gives the cell its own name scope, so each row can register "WishItem" without
                // clashing with the page's names or with other rows.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
                
                global::Xamarin.Forms.Grid WishItem = new global::Xamarin.Forms.Grid();
                nameScope.RegisterName("WishItem", WishItem);
                if ((WishItem.StyleId == null)) {
                    WishItem.StyleId = "WishItem";
                }
                WishItem.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "BasePageColor");
                // The Grial effect values are a corner radius of 5 and a drop shadow of size 3 in
                // black at 40% alpha, used on iOS.
                WishItem.SetValue(global::UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
                WishItem.SetValue(global::UXDivers.Grial.Effects.ShadowProperty, true);
                WishItem.SetValue(global::UXDivers.Grial.Effects.ShadowIOSColorProperty, new global::Xamarin.Forms.Color(0, 0, 0, 0.4f));
                WishItem.SetValue(global::UXDivers.Grial.Effects.ShadowSizeProperty, 3F);
                WishItem.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(10));
                
                global::Xamarin.Forms.Grid contentGrid = new global::Xamarin.Forms.Grid();
                contentGrid.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                contentGrid.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
                contentGrid.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 10.0);
                contentGrid.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 10.0);
                contentGrid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(14));
                contentGrid.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "BasePageColor");
                // The OnIdiom value is turned into a GridLength when assigned to Width below: 100
                // on phones and 150 on tablets.
                global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.GridLength> imageColumnWidth = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.GridLength>();
                imageColumnWidth.Phone = new global::Xamarin.Forms.GridLength(100);
                imageColumnWidth.Tablet = new global::Xamarin.Forms.GridLength(150);
                contentGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = imageColumnWidth });
                // The two star columns split the width left after the image column equally, so
                // name, price and brand share that space.
                contentGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                contentGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                // Four auto-height rows, one each for name, price/brand, description and rating;
                // ProductView spans all four in column 0.
                contentGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                contentGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                contentGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                contentGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                
                global::Xamarin.Forms.Grid ProductView = new global::Xamarin.Forms.Grid();
                ProductView.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                // No column is set, so ProductView stays in column 0, the idiom-sized image
                // column.
                ProductView.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 4);
                
                global::FFImageLoading.Forms.CachedImage productImage = new global::FFImageLoading.Forms.CachedImage();
                productImage.SetValue(global::FFImageLoading.Forms.CachedImage.FadeAnimationEnabledProperty, true);
                global::Xamarin.Forms.Binding imageBinding = new global::Xamarin.Forms.Binding("IconName");
                // The IconName value passes through the converter registered under
                // "ImageUrlConverte". While the binding cannot resolve, FallbackValue shows the
                // "LoadingIcon" resource instead.
                imageBinding.Converter = (global::Xamarin.Forms.IValueConverter)FindStaticResource("ImageUrlConverte");
                imageBinding.FallbackValue = FindStaticResource("LoadingIcon");
                productImage.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, imageBinding);
                productImage.SetValue(global::FFImageLoading.Forms.CachedImage.AspectProperty, global::Xamarin.Forms.Aspect.AspectFit);
                productImage.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 100.0);
                productImage.SetValue(global::UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
                // The image and the cart button below share ProductView's single cell, so the
                // button is drawn over the image.
                ProductView.Children.Add(productImage);
                
                global::Xamarin.Forms.Grid cartButton = new global::Xamarin.Forms.Grid();
                // Each OnIdiom is converted to a double when assigned, so the size is picked once
                // per cell: 40 on phones, 50 on tablets.
                cartButton.WidthRequest = new global::Xamarin.Forms.OnIdiom<double> { Phone = 40, Tablet = 50 };
                cartButton.HeightRequest = new global::Xamarin.Forms.OnIdiom<double> { Phone = 40, Tablet = 50 };
                cartButton.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
                // The radius is half the side length (20 of 40, 25 of 50), which makes the button
                // a circle.
                cartButton.SetValue(global::UXDivers.Grial.Effects.CornerRadiusProperty, (double)new global::Xamarin.Forms.OnIdiom<double> { Phone = 20, Tablet = 25 });
                // End alignment pins the button to the bottom of the image area; its horizontal
                // side comes from a dynamic resource.
                cartButton.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
                cartButton.SetDynamicResource(global::Xamarin.Forms.View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
                
                global::Xamarin.Forms.TapGestureRecognizer addToCartTap = new global::Xamarin.Forms.TapGestureRecognizer();
                // Redirects the recognizer's binding context to the page element named
                // "wishlistView", so the Command path on the next line resolves against that
                // element's context and not against the wish item.
                addToCartTap.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.Binding("BindingContext", source: FindReference("wishlistView")));
                addToCartTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("AddProductToCartListCommand"));
                // The command parameter is the row's own item, taken from WishItem's binding
                // context, so the command learns which product was tapped.
                addToCartTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("BindingContext", source: WishItem));
                cartButton.GestureRecognizers.Add(addToCartTap);
                
                FFImageLoading.Svg.Forms.SvgCachedImage AddCartBtn = new FFImageLoading.Svg.Forms.SvgCachedImage();
                AddCartBtn.SetValue(FFImageLoading.Forms.CachedImage.FadeAnimationEnabledProperty, true);
                AddCartBtn.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(5));
                // The icon is drawn at 80% opacity inside a 5-unit margin, so it sits within the
                // circular button.
                AddCartBtn.SetValue(global::Xamarin.Forms.VisualElement.OpacityProperty, 0.8);
                AddCartBtn.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                // The cart icon is an SVG embedded in the draritra assembly. Renaming the
                // resource or the assembly breaks this string silently, and the icon is blank with
                // no exception.
                AddCartBtn.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://draritra.Resources.AddCartIcon.svg?assembly=draritra"));
                // Transparent so the circle's background color shows around the SVG.
                AddCartBtn.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
                cartButton.Children.Add(AddCartBtn);
                ProductView.Children.Add(cartButton);
                contentGrid.Children.Add(ProductView);
                
                global::Xamarin.Forms.StackLayout ProductNameView = new global::Xamarin.Forms.StackLayout();
                ProductNameView.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
                ProductNameView.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                ProductNameView.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                // Horizontal stack: the name takes the leftover width because of FillAndExpand,
                // and the remove icon keeps its fixed width at the end.
                ProductNameView.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Horizontal);
                ProductNameView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                
                global::Xamarin.Forms.Label ProductNameTextView = new global::Xamarin.Forms.Label();
                ProductNameTextView.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Name"));
                ProductNameTextView.Style = (global::Xamarin.Forms.Style)FindStaticResource("LabelBoldStyle");
                SetOrientationFontSize(ProductNameTextView, 14, 18);
                ProductNameTextView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                ProductNameTextView.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                // TailTruncation keeps long names on one line, ending them with an ellipsis so the
                // remove icon is not pushed off.
                ProductNameTextView.SetValue(global::Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.TailTruncation);
                ProductNameTextView.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "BaseTextColor");
                ProductNameTextView.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                ProductNameView.Children.Add(ProductNameTextView);
                
                global::Xamarin.Forms.Label removeLabel = new global::Xamarin.Forms.Label();
                removeLabel.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0));
                removeLabel.WidthRequest = new global::Xamarin.Forms.OnIdiom<double> { Phone = 50, Tablet = 60 };
                removeLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "ErrorColor");
                // The text is a single glyph from the icon font that the FontIconFill style
                // applies; it is drawn in the ErrorColor resource.
                removeLabel.SetValue(global::Xamarin.Forms.Label.TextProperty, "\uEA14");
                removeLabel.Style = (global::Xamarin.Forms.Style)FindStaticResource("FontIconFill");
                removeLabel.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
                removeLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
                SetOrientationFontSize(removeLabel, 24, 28);
                
                // Uses the same wiring as the cart tap: the context comes from "wishlistView", the
                // command is RemoveProductToWishListCommand, and the parameter is this row's item.
                global::Xamarin.Forms.TapGestureRecognizer removeTap = new global::Xamarin.Forms.TapGestureRecognizer();
                removeTap.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.Binding("BindingContext", source: FindReference("wishlistView")));
                removeTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("RemoveProductToWishListCommand"));
                removeTap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("BindingContext", source: WishItem));
                removeLabel.GestureRecognizers.Add(removeTap);
                ProductNameView.Children.Add(removeLabel);
                contentGrid.Children.Add(ProductNameView);
                
                global::Xamarin.Forms.Label ProductPriceTextView = new global::Xamarin.Forms.Label();
                ProductPriceTextView.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                ProductPriceTextView.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                // The price label is created, styled and bound but starts hidden, so row 1 visibly
                // shows only the brand in column 2.
                ProductPriceTextView.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, false);
                // The format puts "EGP " before the value and shows at most two decimals:
                // ItemPrice 12.5 gives "EGP 12.5" and 40 gives "EGP 40".
                ProductPriceTextView.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ItemPrice", stringFormat: "EGP {0:0.##}"));
                ProductPriceTextView.Style = (global::Xamarin.Forms.Style)FindStaticResource("LabelBoldStyle");
                ProductPriceTextView.SetDynamicResource(global::Xamarin.Forms.View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
                ProductPriceTextView.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                ProductPriceTextView.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "AccentColor");
                SetOrientationFontSize(ProductPriceTextView, 12, 16);
                contentGrid.Children.Add(ProductPriceTextView);
                
                global::Xamarin.Forms.Label ProductBrandNameTextView = new global::Xamarin.Forms.Label();
                ProductBrandNameTextView.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
                ProductBrandNameTextView.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
                ProductBrandNameTextView.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("BrandName"));
                ProductBrandNameTextView.Style = (global::Xamarin.Forms.Style)FindStaticResource("LabelBoldStyle");
                // Brand uses the inverse layout-direction resources, so it aligns to the side
                // opposite the price.
                ProductBrandNameTextView.SetDynamicResource(global::Xamarin.Forms.View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
                ProductBrandNameTextView.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
                ProductBrandNameTextView.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "BaseTextColor");
                SetOrientationFontSize(ProductBrandNameTextView, 12, 16);
                contentGrid.Children.Add(ProductBrandNameTextView);
                
                global::Xamarin.Forms.Label ProductDescriptionTextView = new global::Xamarin.Forms.Label();
                ProductDescriptionTextView.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
                ProductDescriptionTextView.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                ProductDescriptionTextView.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                ProductDescriptionTextView.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("Description"));
                ProductDescriptionTextView.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Fill);
                ProductDescriptionTextView.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "BaseTextColor");
                // The description size is a plain value picked by idiom when the cell is built (12
                // on phones, 16 on tablets), not a binding from SetOrientationFontSize like the
                // other labels.
                global::Xamarin.Forms.OnIdiom<double> descriptionFontSize = new global::Xamarin.Forms.OnIdiom<double>();
                descriptionFontSize.Phone = 12;
                descriptionFontSize.Tablet = 16;
                ProductDescriptionTextView.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, (double)descriptionFontSize);
                contentGrid.Children.Add(ProductDescriptionTextView);
                
                Rating wishlistRating = new Rating();
                wishlistRating.SetValue(global::Xamarin.Forms.Grid.RowProperty, 3);
                wishlistRating.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
                wishlistRating.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                wishlistRating.SetDynamicResource(global::Xamarin.Forms.View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
                // The rating scale tops out at 5, and its value comes from the item's TotalRates.
                wishlistRating.SetValue(Rating.MaxProperty, 5.0);
                wishlistRating.SetBinding(Rating.ValueProperty, new global::Xamarin.Forms.Binding("TotalRates"));
                contentGrid.Children.Add(wishlistRating);
                
                WishItem.Children.Add(contentGrid);
                // Only WishItem becomes the cell's view; contentGrid supplies the padding and
                // background inside the card's 10-unit margin.
                cell.View = WishItem;
                return cell;
            }
            
            /// <summary>
            /// Returns the first resource found under key in the resources of parentValues that are
            /// VisualElements, and otherwise in Application.Current.Resources. Non-visual parents
            /// and null resource dictionaries are skipped, and a key found nowhere throws
            /// KeyNotFoundException naming the key.
            /// </summary>
            private object FindStaticResource(string key) {
                foreach (object parent in parentValues) {
                    global::Xamarin.Forms.VisualElement element = parent as global::Xamarin.Forms.VisualElement;
                    object resource;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out resource)) {
                        return resource;
                    }
                }
                object applicationResource;
                if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources != null
                    && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out applicationResource)) {
                    return applicationResource;
                }
                throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
            }
            
            /// <summary>
            /// Looks up name in the name scope of each BindableObject in parentValues and returns
            /// the first non-null match. Entries without a scope are passed over through the
            /// null-conditional call; if none match, KeyNotFoundException names the missing
            /// reference.
            /// </summary>
            private object FindReference(string name) {
                foreach (object parent in parentValues) {
                    global::Xamarin.Forms.BindableObject bindable = parent as global::Xamarin.Forms.BindableObject;
                    if (bindable == null) {
                        continue;
                    }
                    global::Xamarin.Forms.Internals.INameScope scope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                    object found = scope?.FindByName(name);
                    if (found != null) {
                        return found;
                    }
                }
                throw new global::System.Collections.Generic.KeyNotFoundException("Can not find the object referenced by " + name);
            }
            
            /// <summary>
            /// Both phone orientations get phone and both tablet orientations get tablet, so only
            /// the idiom changes the result: with (14, 18) a phone shows 14 in portrait and
            /// landscape, and a tablet shows 18.
            /// </summary>
            private static void SetOrientationFontSize(global::Xamarin.Forms.Label label, double phone, double tablet) {
                global::UXDivers.Grial.OnOrientationDouble fontSize = new global::UXDivers.Grial.OnOrientationDouble();
                fontSize.PortraitPhone = phone;
                fontSize.LandscapePhone = phone;
                fontSize.PortraitTablet = tablet;
                fontSize.LandscapeTablet = tablet;
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider services = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                // The service provider tells the markup extension that its target is this label's
                // FontSize property, which ProvideValue is given before it builds the binding.
                services.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { label }, global::Xamarin.Forms.Label.FontSizeProperty, null));
                global::Xamarin.Forms.Binding binding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Binding>)fontSize).ProvideValue(services);
                // FontSize is set through the Binding that the extension returns, not through a
                // fixed number.
                label.SetBinding(global::Xamarin.Forms.Label.FontSizeProperty, binding);
            }
        }
    }
}

#pragma warning restore 1591
