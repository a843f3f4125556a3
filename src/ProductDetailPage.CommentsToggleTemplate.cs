/*
 * Builds the data template for a show-more/show-less comments toggle. Each template instance is a
 * grid holding two state grids, registered in their own name scope as "Unchecked" and "Checked".
 * Each state wraps a non-interactive outline button whose text comes from a translation key. The
 * button style is looked up in page resources first, then in application resources.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace draritra
{
    public partial class ProductDetailPage : ContentPage
    {
        private DataTemplate CreateCommentsToggleTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new Grid();
                // A fresh name scope per instance keeps the two names unique within each created
                // layout.
                var nameScope = new NameScope();
                NameScope.SetNameScope(layout, nameScope);

                var uncheckedGrid = CreateCommentsToggleState("StringShowMore");
                ((INameScope)nameScope).RegisterName("Unchecked", uncheckedGrid);
                // The registered name becomes the StyleId only when none is already set.
                if (uncheckedGrid.StyleId == null)
                {
                    uncheckedGrid.StyleId = "Unchecked";
                }

                var checkedGrid = CreateCommentsToggleState("SeeLessComments");
                ((INameScope)nameScope).RegisterName("Checked", checkedGrid);
                if (checkedGrid.StyleId == null)
                {
                    checkedGrid.StyleId = "Checked";
                }

                // Neither grid sets a row or column, so both share one cell and the checked state
                // is drawn over the unchecked one.
                layout.Children.Add(uncheckedGrid);
                layout.Children.Add(checkedGrid);
                return layout;
            });
        }

        private Grid CreateCommentsToggleState(string textKey)
        {
            var button = new Button
            {
                InputTransparent = true,
                Padding = new Thickness(30d, 0d),
                WidthRequest = 210d,
                HorizontalOptions = LayoutOptions.Center,
                Style = FindStyle("OutlineButtonStyle")
            };

            var translation = new TranslateExtension { Key = textKey };
            // The extension supplies a Binding rather than a string, so the text is set through
            // SetBinding.
            var textBinding = ((IMarkupExtension<Binding>)translation).ProvideValue(new XamlServiceProvider());
            button.SetBinding(Button.TextProperty, textBinding);

            var grid = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            grid.Children.Add(button);
            return grid;
        }

        private Style FindStyle(string key)
        {
            object value;
            // A key found in neither dictionary yields null, leaving the button unstyled; a
            // non-Style value under the key throws on the cast.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (Style)value;
            }
            return null;
        }
    }
}
