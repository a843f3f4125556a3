/*
 * Builds, in code, the list cell that shows one product as a rounded, shadowed card with image,
 * name, price, brand, rating, an add-to-cart button and a heart checkbox. Bindings given without a
 * source resolve against the cell's binding context, which is expected to be a product exposing
 * IconName, NameAr, ItemPrice, BrandName, TotalRates and Id. Taps on the card, the cart button and
 * the heart all go through CreateTapGesture. That helper sends the command to the binding context
 * of the cell's parent and passes the product as the parameter. Converters, styles and templates
 * come from application resources through FindResource, while colors and alignments are dynamic
 * resources, so theme or layout-direction changes reach cells that already exist.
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
		private sealed partial class ProductItemTemplate
		{
			/// <summary>
			/// Each call builds a new cell with its own controls and gesture recognizers; nothing
			/// is cached or shared between cells.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();

				var productItem = new Grid
				{
					Margin = new Thickness(10),
					RowSpacing = 2
				};
				productItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
				// The Grial effects give the card 5-unit corners and a shadow; the iOS shadow is
				// black at 40% opacity.
				productItem.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
				productItem.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
				productItem.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0d, 0d, 0d, 0.4));
				productItem.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);
				productItem.GestureRecognizers.Add(CreateTapGesture(cell, productItem, "ItemSelectedCommand"));

				var contentGrid = new Grid
				{
					RowSpacing = 10,
					ColumnSpacing = 10,
					Padding = new Thickness(14)
				};
				contentGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
				// The first column matches the image size (150 on tablet, 100 on phone), and the
				// two star columns split the remaining width evenly between price and brand.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new OnIdiom<GridLength> { Tablet = 150, Phone = 100 } });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// The four auto rows hold, in order, the name, the price and brand, the rating,
				// and the action buttons.
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var productImage = new CachedImage
				{
					FadeAnimationEnabled = true,
					WidthRequest = new OnIdiom<double> { Tablet = 150, Phone = 100 },
					HeightRequest = new OnIdiom<double> { Tablet = 150, Phone = 100 }
				};
				Grid.SetRow(productImage, 0);
				// The image stays in column 0 and spans all four rows, so the text stacks beside
				// it.
				Grid.SetRowSpan(productImage, 4);
				// IconName passes through the converter to become the image source, and
				// LoadingIcon is shown when the binding cannot resolve; if a resource key is
				// missing, FindResource returns null here.
				productImage.SetBinding(CachedImage.SourceProperty, new Binding("IconName", converter: (IValueConverter)FindResource("ImageUrlConverte"))
				{
					FallbackValue = FindResource("LoadingIcon")
				});
				productImage.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
				contentGrid.Children.Add(productImage);

				var nameLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				Grid.SetRow(nameLabel, 0);
				Grid.SetColumn(nameLabel, 1);
				Grid.SetColumnSpan(nameLabel, 2);
				nameLabel.SetBinding(Label.TextProperty, "NameAr");
				// The font size depends only on the device type: 14 on phone and 18 on tablet, in
				// either orientation.
				nameLabel.SetBinding(Label.FontSizeProperty, CreateOrientationFontSize(14d, 18d));
				nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
				contentGrid.Children.Add(nameLabel);

				var rating = new Rating
				{
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(rating, 2);
				Grid.SetColumn(rating, 1);
				Grid.SetColumnSpan(rating, 2);
				rating.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
				rating.SetValue(Rating.MaxProperty, 5d);
				// TotalRates is drawn against a maximum of 5.
				rating.SetBinding(Rating.ValueProperty, "TotalRates");
				contentGrid.Children.Add(rating);

				var priceLabel = new Label
				{
					IsVisible = false,
					Style = (Style)FindResource("LabelBoldStyle")
				};
				Grid.SetRow(priceLabel, 1);
				Grid.SetColumn(priceLabel, 1);
				// The format keeps up to two decimals and drops trailing zeros, so 12.5 shows as
				// "EGP 12.5" and 12 as "EGP 12".
				priceLabel.SetBinding(Label.TextProperty, new Binding("ItemPrice", stringFormat: "EGP {0:0.##}"));
				priceLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
				priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
				priceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
				priceLabel.SetBinding(Label.FontSizeProperty, CreateOrientationFontSize(12d, 16d));
				contentGrid.Children.Add(priceLabel);

				var brandLabel = new Label();
				Grid.SetRow(brandLabel, 1);
				Grid.SetColumn(brandLabel, 2);
				brandLabel.SetBinding(Label.TextProperty, new Binding("BrandName", stringFormat: "By {0}"));
				// The inverse options push the brand to the edge opposite the price, so the two
				// swap sides when the layout direction flips.
				brandLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
				brandLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
				brandLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				brandLabel.SetBinding(Label.FontSizeProperty, CreateOrientationFontSize(12d, 16d));
				// The style is applied after the local values, and local values take precedence
				// over style setters, so the style only fills in properties not set above.
				brandLabel.Style = (Style)FindResource("LabelBoldStyle");
				contentGrid.Children.Add(brandLabel);

				var actionsLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal
				};
				Grid.SetRow(actionsLayout, 3);
				Grid.SetColumn(actionsLayout, 1);
				Grid.SetColumnSpan(actionsLayout, 2);

				// A Grid stands in for the button; taps on it reach the command through the
				// recognizer added below.
				var addToCartButton = new Grid
				{
					HeightRequest = new OnIdiom<double> { Tablet = 45, Phone = 35 },
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				addToCartButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");
				addToCartButton.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
				addToCartButton.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
				addToCartButton.GestureRecognizers.Add(CreateTapGesture(cell, productItem, "AddProductToCartListCommand"));

				var addToCartContent = new StackLayout
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Spacing = 3,
					Orientation = StackOrientation.Horizontal
				};
				addToCartContent.Children.Add(new CachedImage
				{
					FadeAnimationEnabled = true,
					Margin = new Thickness(5),
					Opacity = 0.8,
					Source = "AddCartIcon.png",
					BackgroundColor = Color.Transparent
				});

				var addToCartLabel = new Label
				{
					Opacity = 0.8,
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = new OnIdiom<double> { Phone = 16, Tablet = 20 }
				};
				// The translate extension is called directly with no service provider, and the
				// binding it returns supplies the localized caption.
				addToCartLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ButtonAddToCart" }).ProvideValue(null));
				addToCartLabel.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
				addToCartContent.Children.Add(addToCartLabel);

				addToCartButton.Children.Add(addToCartContent);
				actionsLayout.Children.Add(addToCartButton);

				var favoriteButton = new Grid
				{
					WidthRequest = new OnIdiom<double> { Tablet = 45, Phone = 35 },
					HeightRequest = new OnIdiom<double> { Tablet = 45, Phone = 35 }
				};
				favoriteButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
				favoriteButton.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
				favoriteButton.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");

				// The heart icon is 24 on Android and 20 on other platforms.
				var checkbox = new Checkbox
				{
					IconFontSize = Device.RuntimePlatform == Device.Android ? 24d : 20d,
					ControlTemplate = (ControlTemplate)FindResource("CheckboxHeartTemplate"),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				// The checked state is not stored on the product; it comes from the product's Id
				// passed through the converter.
				checkbox.SetBinding(Checkbox.IsCheckedProperty, new Binding("Id", converter: (IValueConverter)FindResource("IsFavorietItemConverter")));

				var heartAnimation = new HeartAnimation
				{
					Target = checkbox
				};
				heartAnimation.SetValue(AnimationBase.DurationProperty, "1000");
				// The trigger fires on every IsCheckedChanged, whether from a tap or from the
				// binding, and plays the heart animation on the checkbox.
				var checkedTrigger = new EventTrigger
				{
					Event = "IsCheckedChanged"
				};
				checkedTrigger.Actions.Add(new BeginAnimation { Animation = heartAnimation });
				checkbox.Triggers.Add(checkedTrigger);

				checkbox.GestureRecognizers.Add(CreateTapGesture(cell, productItem, "AddProductToWishListCommand"));
				favoriteButton.Children.Add(checkbox);
				actionsLayout.Children.Add(favoriteButton);

				contentGrid.Children.Add(actionsLayout);
				productItem.Children.Add(contentGrid);
				cell.View = productItem;
				return cell;
			}

			private static TapGestureRecognizer CreateTapGesture(ViewCell cell, View productItem, string commandPath)
			{
				var tapGesture = new TapGestureRecognizer();
				// The recognizer's context is bound to the cell parent's context, so the command
				// path resolves there rather than on the product.
				tapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("Parent.BindingContext", source: cell));
				// The parameter is the card's binding context, which is the product this cell
				// shows.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: productItem));
				// If the parent is not yet set or lacks this command, the binding leaves Command
				// null and the tap does nothing.
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
				return tapGesture;
			}

			/// <summary>
			/// Phone and tablet sizes are each used for both orientations, so the resulting binding
			/// varies only by device type.
			/// </summary>
			private static BindingBase CreateOrientationFontSize(double phoneSize, double tabletSize)
			{
				var fontSize = new OnOrientationDouble
				{
					PortraitPhone = phoneSize,
					LandscapePhone = phoneSize,
					PortraitTablet = tabletSize,
					LandscapeTablet = tabletSize
				};
				return ((IMarkupExtension<Binding>)fontSize).ProvideValue(null);
			}

			private static object FindResource(string key)
			{
				object value;
				// A missing key yields null rather than an exception, and callers cast that null
				// straight into converters, styles and templates.
				return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
			}
		}
	}
}
