/*
 * Builds a two-state icon template in code: a root grid holds two overlapping grids, named
 * "Unchecked" and "Checked" in a name scope set on the root, each centring one label with the same
 * glyph. The labels differ only in style and colour resources, and both take their font size from
 * the templated control through a template binding.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace draritra
{
	public partial class SearchPage : ContentPage
	{
		private static Grid CreateCheckBoxTemplate()
		{
			var root = new Grid();
			INameScope nameScope = new NameScope();
			// Setting the scope on the root lets the two registered names be looked up from the
			// built tree.
			NameScope.SetNameScope(root, nameScope);

			var uncheckedIcon = new Label();
			uncheckedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIcon");
			uncheckedIcon.Text = "\uE97D";
			// A template binding resolves against the control this template is applied to, so
			// IconFontSize only takes effect once the grid serves as that control's template.
			uncheckedIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
			uncheckedIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
			uncheckedIcon.HorizontalOptions = LayoutOptions.Center;
			uncheckedIcon.VerticalOptions = LayoutOptions.Center;

			var uncheckedGrid = new Grid { StyleId = "Unchecked" };
			nameScope.RegisterName("Unchecked", uncheckedGrid);
			uncheckedGrid.Children.Add(uncheckedIcon);
			root.Children.Add(uncheckedGrid);

			var checkedIcon = new Label();
			checkedIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
			checkedIcon.Text = "\uE97D";
			checkedIcon.SetDynamicResource(Label.TextColorProperty, "AccentColor");
			checkedIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
			checkedIcon.HorizontalOptions = LayoutOptions.Center;
			checkedIcon.VerticalOptions = LayoutOptions.Center;

			var checkedGrid = new Grid { StyleId = "Checked" };
			nameScope.RegisterName("Checked", checkedGrid);
			checkedGrid.Children.Add(checkedIcon);
			// Both grids share the root's single cell, and because this one is added last it draws
			// over the unchecked grid.
			root.Children.Add(checkedGrid);

			return root;
		}
	}
}
