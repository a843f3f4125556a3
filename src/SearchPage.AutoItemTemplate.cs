/*
 * Builds the row template for the autocomplete list: each row is a ViewCell holding a grid with an
 * image column and a column of two truncated labels bound to the item's Name and NameAr. Tapping a
 * row runs OnSearchCommand from the list view's binding context and passes the row's own item as
 * the parameter. Colors and text alignment come from dynamic resources, so theme changes reach
 * rows already shown.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace draritra
{
public partial class SearchPage : ContentPage
{
	private DataTemplate CreateAutoItemTemplate ()
	{
		return new DataTemplate (() =>
		{
			// The same size sets both the first column width and the image size, so the image
			// fills its column exactly.
			double iconSize = new OnIdiom<double> { Tablet = 50, Phone = 40 };
			double fontSize = Device.Idiom == TargetIdiom.Tablet ? 18 : 14;

			var autoItem = new Grid
			{
				StyleId = "autoItem",
				Padding = new Thickness (10),
				RowSpacing = 2
			};
			autoItem.SetDynamicResource (VisualElement.BackgroundColorProperty, "BasePageColor");

			var tap = new TapGestureRecognizer ();
			// The recognizer takes the list view's binding context rather than the row item, so
			// "OnSearchCommand" is resolved there and not on the item.
			tap.SetBinding (BindableObject.BindingContextProperty, new Binding ("BindingContext", source: AutoListView));
			tap.SetBinding (TapGestureRecognizer.CommandProperty, "OnSearchCommand");
			// The parameter is the row's item, which the cell sets as autoItem's binding context.
			tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("BindingContext", source: autoItem));
			autoItem.GestureRecognizers.Add (tap);

			var content = new Grid
			{
				RowSpacing = 10,
				ColumnSpacing = 20,
				Padding = new Thickness (14, 0)
			};
			content.SetDynamicResource (VisualElement.BackgroundColorProperty, "BasePageColor");
			// The first column is fixed to the icon width, and the second takes all remaining
			// width.
			content.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (iconSize) });
			content.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var icon = new CachedImage
			{
				FadeAnimationEnabled = true,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = iconSize,
				HeightRequest = iconSize
			};
			Grid.SetRow (icon, 0);
			Grid.SetRowSpan (icon, 2);
			// The fallback image is shown while the binding cannot yield a value.
			icon.SetBinding (CachedImage.SourceProperty, new Binding ("IconName", converter: (IValueConverter)FindStaticResource ("ImageUrlConverte"))
			{
				FallbackValue = FindStaticResource ("LoadingIcon")
			});
			icon.SetValue (UXDivers.Grial.Effects.CornerRadiusProperty, 2d);
			content.Children.Add (icon);

			var texts = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Spacing = 8
			};
			Grid.SetRow (texts, 0);
			Grid.SetColumn (texts, 1);

			var nameLabel = new Label
			{
				Opacity = 0.7,
				FontSize = fontSize,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				MaxLines = 2,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			nameLabel.SetBinding (Label.TextProperty, "Name");
			nameLabel.SetDynamicResource (Label.TextColorProperty, "BaseTextColor");
			// Alignment follows a resource, so labels can switch sides with the layout direction.
			nameLabel.SetDynamicResource (Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
			texts.Children.Add (nameLabel);

			var nameArLabel = new Label
			{
				Opacity = 0.7,
				FontSize = fontSize,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				MaxLines = 1,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			nameArLabel.SetBinding (Label.TextProperty, "NameAr");
			nameArLabel.SetDynamicResource (Label.TextColorProperty, "BaseTextColor");
			nameArLabel.SetDynamicResource (Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
			texts.Children.Add (nameArLabel);

			content.Children.Add (texts);
			autoItem.Children.Add (content);

			// The template returns a ViewCell because the list view expects cells.
			return new ViewCell { View = autoItem };
		});
	}
}
}
