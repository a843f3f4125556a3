using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class FilterPage : ContentPage
  {
    private DataTemplate CreateFilterItemTemplate()
    {
      // The factory runs for each cell, so every row gets its own controls.
      return new DataTemplate(() =>
      {
        var layout = new StackLayout
        {
          Orientation = StackOrientation.Horizontal,
          VerticalOptions = LayoutOptions.Center,
          Padding = new Thickness(10)
        };
        layout.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");

        var checkbox = new Checkbox
        {
          HorizontalOptions = LayoutOptions.Start
        };
        // TwoWay writes a tap back to the item's IsSelected, so that property must be settable.
        checkbox.SetBinding(Checkbox.IsCheckedProperty, "IsSelected", BindingMode.TwoWay);
        checkbox.SetDynamicResource(Checkbox.CheckedBorderColorProperty, "AccentColor");
        checkbox.SetDynamicResource(Checkbox.CheckedBackgroundColorProperty, "AccentColor");
        checkbox.SetDynamicResource(Checkbox.UncheckedBackgroundColorProperty, "BasePageColor");
        checkbox.SetDynamicResource(Checkbox.UncheckedBorderColorProperty, "BaseTextColor");
        layout.Children.Add(checkbox);

        var nameLabel = new Label
        {
          VerticalOptions = LayoutOptions.Center,
          HorizontalOptions = LayoutOptions.FillAndExpand
        };
        nameLabel.SetBinding(Label.TextProperty, "Name");
        nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
        var fontSize = new OnOrientationDouble
        {
          PortraitPhone = 14d,
          LandscapePhone = 14d,
          PortraitTablet = 18d,
          LandscapeTablet = 18d
        };
        // Casting to the markup-extension interface yields a Binding rather than a fixed number,
        // so the size follows the device: 14 on phones, 18 on tablets.
        nameLabel.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)fontSize).ProvideValue(null));
        layout.Children.Add(nameLabel);

        return new ViewCell
        {
          View = layout
        };
      });
    }
  }
}
