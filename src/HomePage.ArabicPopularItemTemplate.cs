/*
 * Builds the view for one item in a popular-items list, with Arabic text fields: a two-column grid
 * holding an image cell on one side and a stack of name, price and brand labels on the other.
 * LoadDataTemplate creates the tree and wires a tap gesture that sends the item to a command on
 * the list view's binding context. Static resources and orientation-dependent font sizes go
 * through ProvideStaticResource and ProvideOrientationBinding. Both of these use
 * CreateServiceProvider, which puts the current element chain in front of parentValues.
 * parentValues must therefore be set before LoadDataTemplate runs, because CreateServiceProvider
 * reads its Length.
 */
namespace draritra {
    
    
    public partial class HomePage : global::Xamarin.Forms.ContentPage {
        private sealed partial class ArabicPopularItemTemplate {
            /// <summary>
            /// Ancestor objects of the template, ordered outward. CreateServiceProvider adds them
            /// after each call's own targets, so resource and name lookups can reach past the row
            /// into its containers.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call returns a new grid with its own name scope. That way "popularItem" is
            /// registered once per row instead of clashing between rows.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid popularItem = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.Internals.NameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                // The scope is attached before any markup extension runs, so later reference and
                // resource lookups that start at this grid find a scope.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(popularItem, nameScope);
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("popularItem", popularItem);
                // The StyleId is only filled in while still null, so any value already set is
                // kept.
                if (popularItem.StyleId == null) {
                    popularItem.StyleId = "popularItem";
                }
                popularItem.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                popularItem.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                popularItem.ColumnSpacing = 5d;
                popularItem.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
                // Star widths split the space left after spacing as 1:2. For example, a 300-wide
                // row with ColumnSpacing 5 leaves 295, giving columns of about 98.3 and 196.7.
                popularItem.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(1d, global::Xamarin.Forms.GridUnitType.Star) });
                popularItem.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2d, global::Xamarin.Forms.GridUnitType.Star) });

                global::Xamarin.Forms.TapGestureRecognizer tapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                // Resolves the element named PopularListview through the row's scope and the
                // parent chain. The gesture's context can then come from the list instead of the
                // row item.
                global::Xamarin.Forms.Xaml.ReferenceExtension listViewReference = new global::Xamarin.Forms.Xaml.ReferenceExtension { Name = "PopularListview" };
                object popularListview = ((global::Xamarin.Forms.Xaml.IMarkupExtension)listViewReference).ProvideValue(CreateServiceProvider(global::Xamarin.Forms.BindableObject.BindingContextProperty, nameScope, tapGesture, popularItem));
                // Binds the gesture's BindingContext to the list view's context, so the Command
                // binding on the next line resolves PopularItemSelectedCommand there rather than
                // on the item.
                tapGesture.SetBinding(global::Xamarin.Forms.BindableObject.BindingContextProperty, new global::Xamarin.Forms.Binding("BindingContext", source: popularListview));
                tapGesture.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding("PopularItemSelectedCommand"));
                // The command parameter is the row grid's own BindingContext, which is the item
                // shown in this row.
                tapGesture.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("BindingContext", source: popularItem));
                popularItem.GestureRecognizers.Add(tapGesture);

                global::Xamarin.Forms.Grid imageFrame = new global::Xamarin.Forms.Grid();
                global::Xamarin.Forms.Grid.SetColumn(imageFrame, 0);
                imageFrame.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill;
                imageFrame.VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                imageFrame.Margin = new global::Xamarin.Forms.Thickness(5d);
                // Grial effects draw a shadow and round the corners of the image cell to radius 3.
                imageFrame.SetValue(global::UXDivers.Grial.Effects.ShadowProperty, true);
                imageFrame.SetValue(global::UXDivers.Grial.Effects.CornerRadiusProperty, 3d);
                imageFrame.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "BasePageColor");

                global::FFImageLoading.Forms.CachedImage image = new global::FFImageLoading.Forms.CachedImage();
                image.FadeAnimationEnabled = true;
                // A null target property is passed because the converter and the loading icon are
                // used as Binding arguments, not assigned to a property.
                global::Xamarin.Forms.IValueConverter imageUrlConverter = (global::Xamarin.Forms.IValueConverter)ProvideStaticResource("ImageUrlConverte", null, nameScope, image, imageFrame, popularItem);
                object loadingIcon = ProvideStaticResource("LoadingIcon", null, nameScope, image, imageFrame, popularItem);
                // IconName goes through the converter to become the image source. FallbackValue
                // shows the loading icon whenever the binding cannot produce a value.
                image.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::Xamarin.Forms.Binding("IconName", converter: imageUrlConverter) { FallbackValue = loadingIcon });
                image.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                image.Aspect = global::Xamarin.Forms.Aspect.AspectFit;
                imageFrame.Children.Add(image);
                popularItem.Children.Add(imageFrame);

                global::Xamarin.Forms.StackLayout details = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Grid.SetColumn(details, 1);
                details.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                details.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                details.Spacing = 2d;

                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("NameAr"));
                nameLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "BaseTextColor");
                // The alignment is a dynamic resource, so it follows any runtime change to that
                // resource key.
                nameLabel.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                nameLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                nameLabel.MaxLines = 2;
                // At most two lines are shown, with the end of a long name cut off.
                nameLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                // The size is picked by device kind and orientation. For example, a phone in
                // portrait gets 12, the same phone turned to landscape gets 14, and a landscape
                // tablet gets 16.
                global::UXDivers.Grial.OnOrientationDouble nameFontSize = new global::UXDivers.Grial.OnOrientationDouble { PortraitPhone = 12d, LandscapePhone = 14d, PortraitTablet = 14d, LandscapeTablet = 16d };
                // ProvideOrientationBinding turns the per-orientation values into a Binding, so
                // the size updates when the orientation changes instead of being fixed at load.
                nameLabel.SetBinding(global::Xamarin.Forms.Label.FontSizeProperty, ProvideOrientationBinding(nameFontSize, global::Xamarin.Forms.Label.FontSizeProperty, nameScope, nameLabel, details, popularItem));
                details.Children.Add(nameLabel);

                global::Xamarin.Forms.Label priceLabel = new global::Xamarin.Forms.Label();
                // The "0.##" format keeps up to two decimals. So 12 shows as "EGP 12", 12.5 as
                // "EGP 12.5", and 12.346 as "EGP 12.35".
                priceLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ItemPrice", stringFormat: "EGP {0:0.##}"));
                priceLabel.IsVisible = false;
                // The style is looked up once at load. The alignment and color set directly on the
                // label afterwards take precedence over setters from the style.
                priceLabel.Style = (global::Xamarin.Forms.Style)ProvideStaticResource("LabelBoldStyle", global::Xamarin.Forms.VisualElement.StyleProperty, nameScope, priceLabel, details, popularItem);
                priceLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                priceLabel.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                priceLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "AccentColor");
                global::UXDivers.Grial.OnOrientationDouble priceFontSize = new global::UXDivers.Grial.OnOrientationDouble { PortraitPhone = 10d, LandscapePhone = 10d, PortraitTablet = 12d, LandscapeTablet = 12d };
                priceLabel.SetBinding(global::Xamarin.Forms.Label.FontSizeProperty, ProvideOrientationBinding(priceFontSize, global::Xamarin.Forms.Label.FontSizeProperty, nameScope, priceLabel, details, popularItem));
                details.Children.Add(priceLabel);

                global::Xamarin.Forms.Label brandLabel = new global::Xamarin.Forms.Label();
                brandLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("BrandNameAr"));
                brandLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand;
                // This shares the LabelBoldStyle lookup with the price label; only the text source
                // and color differ.
                brandLabel.Style = (global::Xamarin.Forms.Style)ProvideStaticResource("LabelBoldStyle", global::Xamarin.Forms.VisualElement.StyleProperty, nameScope, brandLabel, details, popularItem);
                brandLabel.SetDynamicResource(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                brandLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "BaseTextColor");
                // Uses the same 10/10/12/12 size table as the price label, so both secondary lines
                // stay the same size.
                global::UXDivers.Grial.OnOrientationDouble brandFontSize = new global::UXDivers.Grial.OnOrientationDouble { PortraitPhone = 10d, LandscapePhone = 10d, PortraitTablet = 12d, LandscapeTablet = 12d };
                brandLabel.SetBinding(global::Xamarin.Forms.Label.FontSizeProperty, ProvideOrientationBinding(brandFontSize, global::Xamarin.Forms.Label.FontSizeProperty, nameScope, brandLabel, details, popularItem));
                details.Children.Add(brandLabel);

                popularItem.Children.Add(details);
                return popularItem;
            }

            /// <summary>
            /// Looks up key starting at the first target and moving outward through the targets and
            /// then parentValues. It returns the resource untyped, so the caller casts it to the
            /// type it expects.
            /// </summary>
            private object ProvideStaticResource(string key, object property, global::Xamarin.Forms.Internals.INameScope nameScope, params object[] targets) {
                global::Xamarin.Forms.Xaml.StaticResourceExtension resource = new global::Xamarin.Forms.Xaml.StaticResourceExtension { Key = key };
                return resource.ProvideValue(CreateServiceProvider(property, nameScope, targets));
            }

            /// <summary>
            /// The cast to the generic markup-extension interface gives a Binding directly. That
            /// Binding can be passed to SetBinding for the given property.
            /// </summary>
            private global::Xamarin.Forms.BindingBase ProvideOrientationBinding(global::UXDivers.Grial.OnOrientationDouble value, global::Xamarin.Forms.BindableProperty property, global::Xamarin.Forms.Internals.INameScope nameScope, params object[] targets) {
                return ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.Binding>)value).ProvideValue(CreateServiceProvider(property, nameScope, targets));
            }

            /// <summary>
            /// Builds the context that markup extensions read. Values lists the targets innermost
            /// first, then parentValues. For example, three targets (image, imageFrame,
            /// popularItem) plus two parent values make a five-slot array with the image in slot 0.
            /// </summary>
            private global::System.IServiceProvider CreateServiceProvider(object property, global::Xamarin.Forms.Internals.INameScope nameScope, params object[] targets) {
                object[] values = new object[targets.Length + parentValues.Length];
                global::System.Array.Copy(targets, 0, values, 0, targets.Length);
                global::System.Array.Copy(parentValues, 0, values, targets.Length, parentValues.Length);
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                // The same provider is registered under both interfaces. One object therefore
                // answers requests for the target element and property, and also name lookups
                // through nameScope.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueTargetProvider = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(values, property, nameScope);
                serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), valueTargetProvider);
                return serviceProvider;
            }
        }
    }
}
