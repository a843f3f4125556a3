/*
 * Builds a control template's visual tree in code: a root grid holding two overlapping grids,
 * registered by name as "Unchecked" and "Checked", each with one centered icon label. Both labels
 * show the same glyph, take their color from the AccentColor resource and their size from the
 * templated control's IconFontSize.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class ProductDetailPage : ContentPage
    {
        private Grid LoadCheckTemplate()
        {
            Grid root = new Grid();
            // Both child grids are registered in this scope, so name lookups from the root find
            // them.
            NameScope nameScope = new NameScope();
            NameScope.SetNameScope(root, nameScope);

            Grid uncheckedGrid = new Grid();
            ((INameScope)nameScope).RegisterName("Unchecked", uncheckedGrid);
            // StyleId is filled only when unset, so it matches the registered name.
            if (uncheckedGrid.StyleId == null)
            {
                uncheckedGrid.StyleId = "Unchecked";
            }

            Grid checkedGrid = new Grid();
            ((INameScope)nameScope).RegisterName("Checked", checkedGrid);
            if (checkedGrid.StyleId == null)
            {
                checkedGrid.StyleId = "Checked";
            }

            Label uncheckedLabel = new Label
            {
                Opacity = 0.5,
                Text = "\uE97D",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            uncheckedLabel.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
            // TemplateBinding reads IconFontSize from the control this template is applied to.
            uncheckedLabel.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
            uncheckedLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            uncheckedGrid.Children.Add(uncheckedLabel);
            // The root has no rows or columns, so both grids share one cell; the checked grid,
            // added later, draws on top.
            root.Children.Add(uncheckedGrid);

            Label checkedLabel = new Label
            {
                Text = "\uE97D",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // This label differs from the unchecked one only by its "FontIconFill" style and full
            // opacity.
            checkedLabel.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
            checkedLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            checkedLabel.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
            checkedGrid.Children.Add(checkedLabel);
            root.Children.Add(checkedGrid);

            return root;
        }
    }
}
