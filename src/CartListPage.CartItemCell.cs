/*
 * Builds, in code, the row shown for each cart entry in the page's list, and routes taps on that
 * row to commands on the list's own binding context. CreateCartItemCell nests grids: a root grid,
 * a two-column grid, a details card spanning both columns, and an image card in the fixed first
 * column. CreateItemTap reads commands from cartlistView's BindingContext and passes the row's
 * item as the parameter. The other helpers choose sizes by device idiom and orientation, and look
 * up styles and converters in page resources, then in application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace draritra
{
    public partial class CartListPage : ContentPage
    {
        /// <summary>
        /// Builds one cart row in code; every binding path is relative to the row's BindingContext,
        /// so the cell expects an item exposing Item (with Name, ItemPrice, IconName) and
        /// Quantity.
        /// </summary>
        private ViewCell CreateCartItemCell()
        {
            // Root of the cell: ViewCell hands its BindingContext down to it, so its
            // BindingContext is the row item, which CreateItemTap later reads as the command
            // parameter.
            var cartItem = new Grid
            {
                StyleId = "cartItem",
                Margin = new Thickness(10),
                RowSpacing = 1,
                VerticalOptions = LayoutOptions.Center
            };

            var itemGrid = new Grid
            {
                ColumnSpacing = 10,
                Padding = new Thickness(14, 0)
            };
            // The 100-unit column matches the image card's WidthRequest, so the image fills it
            // exactly and the star column takes the remaining width.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var detailsGrid = new Grid();
            Grid.SetColumn(detailsGrid, 0);
            // Spanning both columns puts the details card under the image too; imageCard is added
            // to itemGrid later, so it is drawn over this card's left part.
            Grid.SetColumnSpan(detailsGrid, 2);
            detailsGrid.SetDynamicResource(View.MarginProperty, "CartListMargin");
            detailsGrid.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "CartListPadding");
            detailsGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            // Grial effect attached properties give the card a 5-unit corner radius and a shadow
            // of size 3, with a 40% opaque black shadow colour on iOS.
            detailsGrid.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
            detailsGrid.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            detailsGrid.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.4));
            detailsGrid.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Product name and remove button
            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerLayout, 0);

            var nameLabel = new Label
            {
                Style = FindStaticResource<Style>("LabelBoldStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            nameLabel.SetBinding(Label.TextProperty, "Item.Name");
            // OrientationFontSize ignores orientation and varies only by idiom, so the name is 14
            // on phones and 18 on tablets.
            nameLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(14, 18));
            nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            headerLayout.Children.Add(nameLabel);

            var removeLabel = new Label
            {
                Margin = new Thickness(0),
                WidthRequest = IdiomValue(50, 60, -1),
                Text = "\uEA14",
                Style = FindStaticResource<Style>("FontIconFill"),
                VerticalTextAlignment = TextAlignment.Start
            };
            removeLabel.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
            removeLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
            removeLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(24, 28));
            // Passing cartItem makes the remove command receive this row's item instead of the
            // page-level context the command itself is read from.
            removeLabel.GestureRecognizers.Add(CreateItemTap("RemoveProductFromCartListCommand", cartItem));
            headerLayout.Children.Add(removeLabel);
            detailsGrid.Children.Add(headerLayout);

            // Price
            var priceLabel = new Label
            {
                IsVisible = false,
                Style = FindStaticResource<Style>("LabelBoldStyle"),
                HorizontalOptions = LayoutOptions.Fill,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 14 }
            };
            Grid.SetRow(priceLabel, 1);
            // "0.##" keeps at most two decimals and drops trailing zeros, so 12.5 renders "12.5
            // EGP" and 12 renders "12 EGP".
            priceLabel.SetBinding(Label.TextProperty, "Item.ItemPrice", stringFormat: "{0:0.##} EGP");
            priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            priceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            detailsGrid.Children.Add(priceLabel);

            // Quantity
            var quantityGrid = new Grid
            {
                ColumnSpacing = 0,
                HeightRequest = IdiomValue(40, 50, -1),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(quantityGrid, 2);
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Null if "intToBool" is in neither the page nor the application resources, because
            // FindStaticResource then returns default.
            var intToBool = FindStaticResource<IValueConverter>("intToBool");
            var removeQtyLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // The column index comes from the CartRemoveIconColumn resource rather than a
            // constant; the plus button does the same with CartAddIconColumn, so their sides
            // follow those resources.
            removeQtyLayout.SetDynamicResource(Grid.ColumnProperty, "CartRemoveIconColumn");
            // Visibility and enabled state both follow Quantity through the same converter, so the
            // minus button is hidden and disabled together.
            removeQtyLayout.SetBinding(VisualElement.IsVisibleProperty, "Quantity", converter: intToBool);
            removeQtyLayout.SetBinding(VisualElement.IsEnabledProperty, "Quantity", converter: intToBool);
            var removeQtyImage = CreateQuantityImage("QtyMinBtn.png");
            removeQtyImage.GestureRecognizers.Add(CreateItemTap("RemoveItemQtyCommand", cartItem));
            removeQtyLayout.Children.Add(removeQtyImage);
            quantityGrid.Children.Add(removeQtyLayout);

            // The box image and the quantity label share column 1; the label is added afterwards,
            // so its text is drawn on top of the box.
            var quantityBox = CreateQuantityImage("QtyBox.png");
            Grid.SetColumn(quantityBox, 1);
            quantityGrid.Children.Add(quantityBox);

            var quantityLabel = new Label
            {
                Style = FindStaticResource<Style>("LabelBoldStyle"),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 14 }
            };
            Grid.SetColumn(quantityLabel, 1);
            quantityLabel.SetBinding(Label.TextProperty, "Quantity");
            quantityLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            quantityGrid.Children.Add(quantityLabel);

            var addQtyImage = CreateQuantityImage("QtyAddBtn.png");
            addQtyImage.SetDynamicResource(Grid.ColumnProperty, "CartAddIconColumn");
            addQtyImage.GestureRecognizers.Add(CreateItemTap("AddItemQtyCommand", cartItem));
            quantityGrid.Children.Add(addQtyImage);

            detailsGrid.Children.Add(quantityGrid);
            itemGrid.Children.Add(detailsGrid);

            // Product image
            var imageCard = new UXDivers.Grial.CardView
            {
                Margin = new Thickness(0, 20),
                WidthRequest = 100,
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(imageCard, 0);
            imageCard.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
            imageCard.SetValue(UXDivers.Grial.CardView.HasShadowProperty, true);
            imageCard.SetDynamicResource(UXDivers.Grial.CardView.BackgroundColorProperty, "BasePageColor");

            var productImage = new CachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                FadeAnimationEnabled = true,
                Aspect = Aspect.AspectFit
            };
            // ImageUrlConverte turns IconName into the image source; when the binding cannot
            // resolve its path, the LoadingIcon resource is shown instead.
            productImage.SetBinding(CachedImage.SourceProperty, new Binding("Item.IconName", converter: FindStaticResource<IValueConverter>("ImageUrlConverte"))
            {
                FallbackValue = FindStaticResource<object>("LoadingIcon")
            });
            productImage.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
            imageCard.Children.Add(productImage);
            itemGrid.Children.Add(imageCard);

            cartItem.Children.Add(itemGrid);
            return new ViewCell { View = cartItem };
        }

        private TapGestureRecognizer CreateItemTap(string commandPath, Grid cartItem)
        {
            var tap = new TapGestureRecognizer();
            // Binding the recognizer's own BindingContext to the list's BindingContext must come
            // first: the command binding on the next line is relative to it, so commandPath is
            // looked up on the list's context, not on the row item.
            tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: cartlistView));
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // The parameter is the row item, read live from cartItem's BindingContext, so it stays
            // correct when the list reuses the cell for another item.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: cartItem));
            return tap;
        }

        private static Image CreateQuantityImage(string source)
        {
            // The string source is implicitly converted to an ImageSource, so a bare file name
            // such as "QtyBox.png" loads as a file image.
            return new Image
            {
                Source = source,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent
            };
        }

        private static BindingBase OrientationFontSize(double phone, double tablet)
        {
            var fontSize = new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = phone,
                LandscapePhone = phone,
                PortraitTablet = tablet,
                LandscapeTablet = tablet
            };
            // Calls the Grial markup extension directly, with no service provider, to get the same
            // Binding that XAML would produce for the FontSize property.
            return ((IMarkupExtension<Binding>)fontSize).ProvideValue(null);
        }

        private static double IdiomValue(double phone, double tablet, double otherwise)
        {
            // Device.Idiom is read on every call, so each helper call reflects the device the app
            // is running on.
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    return phone;
                case TargetIdiom.Tablet:
                    return tablet;
                default:
                    return otherwise;
            }
        }

        private T FindStaticResource<T>(string key)
        {
            object value;
            // Page resources are checked first, so a page key shadows an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return (T)value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            // A key missing from both dictionaries yields default(T), which is null for the
            // styles, converters and objects requested here.
            return default(T);
        }
    }
}
