/*
 * Builds a brand tile in code: the icon fills the star-sized top row and the name sits in the
 * auto-sized row under it. The derived class changes only which property the name label binds to.
 * A tap walks up the parents to the enclosing Page and runs that page's BrandSelectedCommand with
 * this tile's BindingContext, the brand.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// One brand tile of the brands page (English name); a tap runs the page's
    /// BrandSelectedCommand with the brand.
    /// </summary>
    public class CompanyBrandGridItemTemplate : ContentView
    {
        public CompanyBrandGridItemTemplate() : this(nameof(CompanyBrand.Name))
        {
        }

        protected CompanyBrandGridItemTemplate(string namePath)
        {
            var icon = new CachedImage { Margin = new Thickness(20) };
            // The converter is looked up in the application resources at construction, so that key
            // must exist before any tile is built or the lookup throws.
            icon.SetBinding(CachedImage.SourceProperty, new Binding(nameof(CompanyBrand.IconName), converter: (IValueConverter)Application.Current.Resources["ImageUrlConverte"]));
            var name = new Label { HorizontalTextAlignment = TextAlignment.Center };
            name.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            name.SetBinding(Label.TextProperty, namePath);
            var tile = new Grid { RowDefinitions = { new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = GridLength.Auto } } };
            tile.SetDynamicResource(BackgroundColorProperty, "BasePageColor");
            Grid.SetRow(name, 1);
            tile.Children.Add(icon);
            tile.Children.Add(name);
            var tap = new TapGestureRecognizer();
            // The page model is looked up at tap time because the tile has no parent while it is
            // built; with no page or another view model, the ?. makes the tap do nothing.
            tap.Tapped += (sender, e) => BrandsPageModel()?.BrandSelectedCommand.Execute(BindingContext);
            tile.GestureRecognizers.Add(tap);
            Content = tile;
        }

        CompanyBrandViewModel BrandsPageModel()
        {
            Element element = this;
            while (element != null && !(element is Page))
                element = element.Parent;
            return element?.BindingContext as CompanyBrandViewModel;
        }
    }

    /// <summary>
    /// The brand tile with the Arabic name.
    /// </summary>
    public class CompanyBrandArabicGridItemTemplate : CompanyBrandGridItemTemplate
    {
        public CompanyBrandArabicGridItemTemplate() : base(nameof(CompanyBrand.NameAr))
        {
        }
    }
}
