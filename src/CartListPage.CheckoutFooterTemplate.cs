/*
 * Builds the cart page's checkout footer as a DataTemplate: an outer grid with a themed background
 * wraps a card-style grid with rounded corners and a shadow. The card holds a voucher picker, a
 * divider line and a checkout button, each spanning both columns. The picker's visibility, items,
 * title and selection come from bindings, so they resolve against whatever binding context the
 * template instance receives. Styles are fetched through FindStaticResource, which looks in the
 * page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class CartListPage : ContentPage
    {
        private DataTemplate CreateCheckoutFooterTemplate()
        {
            // The factory runs once for each instantiation, so every footer gets its own controls
            // and its own Clicked subscription.
            return new DataTemplate(() =>
            {
                var wrapper = new Grid();
                // A dynamic resource keeps the color in step if the dictionary entry is replaced
                // later, for example by a theme change.
                wrapper.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");

                // Six auto-sized rows are declared, but only rows 0, 2 and 5 receive children.
                var content = new Grid {
                    Margin = new Thickness(10),
                    Padding = new Thickness(20),
                    RowSpacing = 10,
                    ColumnSpacing = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // The Grial attached effects give the card a radius of 5, a shadow of size 3 and,
                // on iOS, a black shadow at 40% opacity.
                content.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5.0d);
                content.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                content.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.4));
                content.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3.0f);
                content.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

                var voucherPicker = new Picker {
                    ItemDisplayBinding = new Binding("Voucher.Title"),
                    Style = (Style)FindStaticResource("PickerWhiteBGStyle"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // No row is set, so the picker sits in row 0 and spans the star and auto columns.
                Grid.SetColumnSpan(voucherPicker, 2);
                voucherPicker.SetBinding(VisualElement.IsVisibleProperty, "IsNoPromoCode");
                voucherPicker.SetBinding(Picker.ItemsSourceProperty, "ClientVoucher");
                voucherPicker.SetBinding(Picker.TitleProperty,
                    ((IMarkupExtension<Binding>)new UXDivers.Grial.TranslateExtension { Key = "StringChooseVoucher" }).ProvideValue(null));
                voucherPicker.SetValue(UXDivers.Grial.PickerProperties.BorderStyleProperty, UXDivers.Grial.BorderStyle.RoundRect);
                voucherPicker.SetValue(UXDivers.Grial.PickerProperties.BorderCornerRadiusProperty, 20.0f);
                voucherPicker.SetValue(UXDivers.Grial.PickerProperties.HorizontalPaddingProperty, 20.0f);
                voucherPicker.SetBinding(Picker.SelectedItemProperty, "SelectedVoucher");
                content.Children.Add(voucherPicker);

                var divider = new BoxView {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 2,
                    Margin = new Thickness(0, 10, 0, 10)
                };
                // Row 2 leaves row 1 empty between the picker and the divider.
                Grid.SetRow(divider, 2);
                Grid.SetColumnSpan(divider, 2);
                divider.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                divider.SetDynamicResource(VisualElement.BackgroundColorProperty, "BaseTextColor");
                content.Children.Add(divider);

                var checkoutButton = new Button {
                    Style = (Style)FindStaticResource("PrimaryActionButtonStyle"),
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(40, 0)
                };
                // Row 5 is the last declared row, and End alignment keeps the button at the bottom
                // of it.
                Grid.SetRow(checkoutButton, 5);
                Grid.SetColumn(checkoutButton, 0);
                Grid.SetColumnSpan(checkoutButton, 2);
                checkoutButton.Clicked += AddOrderButton_Clicked;
                checkoutButton.SetBinding(Button.TextProperty,
                    ((IMarkupExtension<Binding>)new UXDivers.Grial.TranslateExtension { Key = "PageTitleCheckOut" }).ProvideValue(null));
                content.Children.Add(checkoutButton);

                wrapper.Children.Add(content);
                return wrapper;
            });
        }

        /// <summary>
        /// The lookup checks only the page's own dictionary and then the application's, not the
        /// dictionaries of intermediate parents. The application indexer throws if the key is
        /// absent from both.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
