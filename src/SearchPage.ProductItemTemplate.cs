using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace draritra {
    public partial class SearchPage : global::Xamarin.Forms.ContentPage {

        private sealed partial class ProductItemTemplate {
            internal object[] parentValues;
            internal SearchPage root;

            internal object LoadDataTemplate() {
                ViewCell productCell = new ViewCell();
                Grid productItem = new Grid();
                UXDivers.Grial.Checkbox favoriteCheckbox = new UXDivers.Grial.Checkbox();

                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(productCell, nameScope);
                ((INameScope)nameScope).RegisterName("ProductItem", productItem);
                if (productItem.StyleId == null) {
                    productItem.StyleId = "ProductItem";
                }
                ((INameScope)nameScope).RegisterName("checkbox", favoriteCheckbox);
                if (favoriteCheckbox.StyleId == null) {
                    favoriteCheckbox.StyleId = "checkbox";
                }

                object itemsListView = FindReference("ItemslistView");

                productItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
                productItem.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
                productItem.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                productItem.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0d, 0d, 0d, 0.4000000059604645));
                productItem.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);
                productItem.Margin = new Thickness(10d);
                productItem.RowSpacing = 2d;

                TapGestureRecognizer pushViewGesture = new TapGestureRecognizer();
                pushViewGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: itemsListView));
                pushViewGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GotoItemDetailsCommand"));
                pushViewGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
                productItem.GestureRecognizers.Add(pushViewGesture);

                Grid productItemMainWrapper = new Grid();
                productItemMainWrapper.RowSpacing = 10d;
                productItemMainWrapper.ColumnSpacing = 10d;
                productItemMainWrapper.Padding = new Thickness(14d);
                productItemMainWrapper.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
                productItemMainWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = new OnIdiom<GridLength> { Phone = 100d, Tablet = 150d } });
                productItemMainWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                productItemMainWrapper.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                productItemMainWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                productItemMainWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                productItemMainWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                productItemMainWrapper.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                CachedImage productImage = new CachedImage();
                Grid.SetRow(productImage, 0);
                Grid.SetRowSpan(productImage, 4);
                productImage.FadeAnimationEnabled = true;
                Binding productImageSource = new Binding("IconName", converter: (IValueConverter)FindResource("ImageUrlConverte"));
                productImageSource.FallbackValue = FindResource("LoadingIcon");
                productImage.SetBinding(CachedImage.SourceProperty, productImageSource);
                productImage.WidthRequest = new OnIdiom<double> { Phone = 100d, Tablet = 150d };
                productImage.HeightRequest = new OnIdiom<double> { Phone = 100d, Tablet = 150d };
                productImage.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
                productItemMainWrapper.Children.Add(productImage);

                Label productName = new Label();
                Grid.SetRow(productName, 0);
                Grid.SetColumn(productName, 1);
                Grid.SetColumnSpan(productName, 2);
                productName.SetBinding(Label.TextProperty, "Name");
                UXDivers.Grial.OnOrientationDouble productNameFontSize = new UXDivers.Grial.OnOrientationDouble();
                productNameFontSize.PortraitPhone = 14d;
                productNameFontSize.LandscapePhone = 14d;
                productNameFontSize.PortraitTablet = 18d;
                productNameFontSize.LandscapeTablet = 18d;
                productName.SetBinding(Label.FontSizeProperty, ProvideBinding(productNameFontSize, productName, Label.FontSizeProperty));
                productName.MaxLines = 3;
                productName.LineBreakMode = LineBreakMode.TailTruncation;
                productName.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                productName.VerticalTextAlignment = TextAlignment.Center;
                productName.HorizontalOptions = LayoutOptions.FillAndExpand;
                productName.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                productItemMainWrapper.Children.Add(productName);

                Rating productRate = new Rating();
                Grid.SetRow(productRate, 2);
                Grid.SetColumn(productRate, 1);
                Grid.SetColumnSpan(productRate, 2);
                productRate.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                productRate.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
                productRate.SetValue(Rating.MaxProperty, 5d);
                productRate.SetBinding(Rating.ValueProperty, "TotalRates");
                productItemMainWrapper.Children.Add(productRate);

                Label brandName = new Label();
                Grid.SetRow(brandName, 1);
                Grid.SetColumn(brandName, 1);
                Grid.SetColumnSpan(brandName, 2);
                brandName.SetBinding(Label.TextProperty, "BrandNameAr", stringFormat: "By {0}");
                brandName.HorizontalOptions = LayoutOptions.FillAndExpand;
                brandName.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                brandName.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                UXDivers.Grial.OnOrientationDouble brandNameFontSize = new UXDivers.Grial.OnOrientationDouble();
                brandNameFontSize.PortraitPhone = 12d;
                brandNameFontSize.LandscapePhone = 12d;
                brandNameFontSize.PortraitTablet = 16d;
                brandNameFontSize.LandscapeTablet = 16d;
                brandName.SetBinding(Label.FontSizeProperty, ProvideBinding(brandNameFontSize, brandName, Label.FontSizeProperty));
                brandName.Style = (Style)FindResource("LabelBoldStyle");
                productItemMainWrapper.Children.Add(brandName);

                StackLayout productImageBrandWrapper = new StackLayout();
                Grid.SetRow(productImageBrandWrapper, 3);
                Grid.SetColumn(productImageBrandWrapper, 1);
                Grid.SetColumnSpan(productImageBrandWrapper, 2);
                productImageBrandWrapper.Orientation = StackOrientation.Horizontal;

                Grid addProductToCartContainer = new Grid();
                addProductToCartContainer.HeightRequest = new OnIdiom<double> { Phone = 35d, Tablet = 45d };
                addProductToCartContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
                addProductToCartContainer.Margin = new Thickness(10d, 0d);
                addProductToCartContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");
                addProductToCartContainer.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
                addProductToCartContainer.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);

                TapGestureRecognizer addProductToCartListGesture = new TapGestureRecognizer();
                addProductToCartListGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: itemsListView));
                addProductToCartListGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToCartListCommand"));
                addProductToCartListGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
                addProductToCartContainer.GestureRecognizers.Add(addProductToCartListGesture);

                StackLayout addProductToCartListContainer = new StackLayout();
                addProductToCartListContainer.HorizontalOptions = LayoutOptions.CenterAndExpand;
                addProductToCartListContainer.VerticalOptions = LayoutOptions.FillAndExpand;
                addProductToCartListContainer.Spacing = 3d;
                addProductToCartListContainer.Orientation = StackOrientation.Horizontal;

                CachedImage addProductToCartListImage = new CachedImage();
                addProductToCartListImage.FadeAnimationEnabled = true;
                addProductToCartListImage.Margin = new Thickness(5d);
                addProductToCartListImage.Opacity = 0.8d;
                addProductToCartListImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("AddCartIcon.png"));
                addProductToCartListImage.BackgroundColor = Color.Transparent;
                addProductToCartListContainer.Children.Add(addProductToCartListImage);

                Label addProductToCartListText = new Label();
                UXDivers.Grial.TranslateExtension buttonAddToCartText = new UXDivers.Grial.TranslateExtension();
                buttonAddToCartText.Key = "ButtonAddToCart";
                addProductToCartListText.SetBinding(Label.TextProperty, ProvideBinding(buttonAddToCartText, addProductToCartListText, Label.TextProperty));
                addProductToCartListText.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
                addProductToCartListText.Opacity = 0.8d;
                addProductToCartListText.VerticalOptions = LayoutOptions.FillAndExpand;
                addProductToCartListText.VerticalTextAlignment = TextAlignment.Center;
                addProductToCartListText.FontSize = new OnIdiom<double> { Phone = 16d, Tablet = 20d };
                addProductToCartListContainer.Children.Add(addProductToCartListText);
                addProductToCartContainer.Children.Add(addProductToCartListContainer);
                productImageBrandWrapper.Children.Add(addProductToCartContainer);

                Grid addProductToWishListContainer = new Grid();
                addProductToWishListContainer.WidthRequest = new OnIdiom<double> { Phone = 35d, Tablet = 45d };
                addProductToWishListContainer.HeightRequest = new OnIdiom<double> { Phone = 35d, Tablet = 45d };
                addProductToWishListContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
                addProductToWishListContainer.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
                addProductToWishListContainer.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

                favoriteCheckbox.IconFontSize = Device.RuntimePlatform == Device.Android ? 24d : Device.RuntimePlatform == Device.iOS ? 20d : 0d;
                favoriteCheckbox.ControlTemplate = (ControlTemplate)FindResource("CheckboxHeartTemplate");
                favoriteCheckbox.SetBinding(UXDivers.Grial.Checkbox.IsCheckedProperty, "Id", converter: (IValueConverter)FindResource("IsFavorietItemConverter"));
                favoriteCheckbox.VerticalOptions = LayoutOptions.Center;
                favoriteCheckbox.HorizontalOptions = LayoutOptions.Center;

                EventTrigger heartCheckboxTrigger = new EventTrigger();
                heartCheckboxTrigger.Event = "IsCheckedChanged";
                Xamanimation.HeartAnimation heartCheckboxAnimation = new Xamanimation.HeartAnimation();
                heartCheckboxAnimation.SetValue(Xamanimation.AnimationBase.DurationProperty, "1000");
                heartCheckboxAnimation.Target = favoriteCheckbox;
                Xamanimation.BeginAnimation heartCheckboxBeginAnimation = new Xamanimation.BeginAnimation();
                heartCheckboxBeginAnimation.Animation = heartCheckboxAnimation;
                heartCheckboxTrigger.Actions.Add(heartCheckboxBeginAnimation);
                favoriteCheckbox.Triggers.Add(heartCheckboxTrigger);

                TapGestureRecognizer addProductToWishListGesture = new TapGestureRecognizer();
                addProductToWishListGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: itemsListView));
                addProductToWishListGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddProductToWishListCommand"));
                addProductToWishListGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
                favoriteCheckbox.GestureRecognizers.Add(addProductToWishListGesture);

                addProductToWishListContainer.Children.Add(favoriteCheckbox);
                productImageBrandWrapper.Children.Add(addProductToWishListContainer);
                productItemMainWrapper.Children.Add(productImageBrandWrapper);
                productItem.Children.Add(productItemMainWrapper);
                productCell.View = productItem;
                return productCell;
            }

            private object FindReference(string name) {
                foreach (object parent in parentValues) {
                    if (parent is BindableObject bindable) {
                        object found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null) {
                            return found;
                        }
                    }
                }
                return null;
            }

            private object FindResource(string key) {
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                        return value;
                    }
                }
                return Application.Current.Resources[key];
            }

            private static Binding ProvideBinding(IMarkupExtension<Binding> extension, object target, BindableProperty property) {
                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                serviceProvider.Add(typeof(IProvideValueTarget), new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { target }, property, null));
                return extension.ProvideValue(serviceProvider);
            }
        }
    }
}
