/*
 * Builds the row template for a filter list: each row is a horizontal layout holding a checkbox
 * bound two-way to the item's IsSelected and a label showing its Name. Colours and horizontal
 * alignment come from dynamic resources, so they follow the app's resource dictionary.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace draritra
{
	public partial class FilterPage : ContentPage
	{
        private static DataTemplate CreateFilterItemTemplate()
		{
            #region Load DataTemplate
            // The factory runs once for every cell created, so each row gets its own views.
            return new DataTemplate(() =>
            {
                var stackLayout = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(10)
                };

                // A dynamic resource rather than a fixed value, so the row's alignment follows
                // whatever the resource holds and updates if it changes.
                stackLayout.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");

                var checkbox = new Checkbox()
                {
                    HorizontalOptions = LayoutOptions.Start,
                };
                // TwoWay writes a tap on the checkbox back into the bound item's IsSelected.
                checkbox.SetBinding(Checkbox.IsCheckedProperty, "IsSelected", BindingMode.TwoWay);
                checkbox.SetDynamicResource(Checkbox.CheckedBorderColorProperty, "AccentColor");
                checkbox.SetDynamicResource(Checkbox.CheckedBackgroundColorProperty, "AccentColor");
                checkbox.SetDynamicResource(Checkbox.UncheckedBackgroundColorProperty, "BasePageColor");
                checkbox.SetDynamicResource(Checkbox.UncheckedBorderColorProperty, "BaseTextColor");
                stackLayout.Children.Add(checkbox);
                
                var label= new Label()
                {
                    VerticalOptions=LayoutOptions.Center,
                    HorizontalOptions=LayoutOptions.FillAndExpand
                };

                label.SetBinding(Label.TextProperty, "Name");
                label.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                
                // Phones get 14 and tablets 18, with no difference between orientations.
                var labelFontSize = new OnOrientationDouble()
                {
                    PortraitPhone = 14d,
                    LandscapePhone = 14d,
                    PortraitTablet = 18d,
                    LandscapeTablet = 18d,
                };
                IMarkupExtension<Binding> fontSizeExtension = labelFontSize;
                // Called through the interface with a null service provider; the Binding it
                // returns drives FontSize.
                label.SetBinding(Label.FontSizeProperty, fontSizeExtension.ProvideValue(null));

                stackLayout.Children.Add(label);

                return new ViewCell()
                {
                    View = stackLayout
                };

            });
            #endregion
        }


    }




}
