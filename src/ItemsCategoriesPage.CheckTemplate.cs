/*
 * Builds a control template for a two-state check mark: a root grid holding an "Unchecked" grid
 * and a "Checked" grid in the same cell, each with one centered icon label. The labels show the
 * same glyph but use different icon styles and text colors, and both take their font size from the
 * templated control's IconFontSize.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace draritra
{
    public partial class ItemsCategoriesPage : ContentPage
    {
        private ControlTemplate CreateCheckTemplate()
        {
            return new ControlTemplate(() =>
            {
                var root = new Grid();
                // Each run of the factory gets its own name scope, so the two names stay unique
                // within each templated control.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);

                var uncheckedGrid = new Grid();
                nameScope.RegisterName("Unchecked", uncheckedGrid);
                // Copies the registered name into StyleId only when no StyleId is set yet.
                if (uncheckedGrid.StyleId == null)
                    uncheckedGrid.StyleId = "Unchecked";

                var checkedGrid = new Grid();
                nameScope.RegisterName("Checked", checkedGrid);
                if (checkedGrid.StyleId == null)
                    checkedGrid.StyleId = "Checked";

                var uncheckedIcon = new Label();
                uncheckedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
                uncheckedIcon.Text = "\uE97D";
                uncheckedIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
                uncheckedIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                uncheckedIcon.HorizontalOptions = LayoutOptions.Center;
                uncheckedIcon.VerticalOptions = LayoutOptions.Center;
                uncheckedGrid.Children.Add(uncheckedIcon);
                root.Children.Add(uncheckedGrid);

                var checkedIcon = new Label();
                checkedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
                checkedIcon.Text = "\uE97D";
                checkedIcon.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                checkedIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
                checkedIcon.HorizontalOptions = LayoutOptions.Center;
                checkedIcon.VerticalOptions = LayoutOptions.Center;
                checkedGrid.Children.Add(checkedIcon);
                // Added last, the checked grid draws over the unchecked grid in their shared cell.
                root.Children.Add(checkedGrid);

                return root;
            });
        }
    }
}
