/*
 * Builds the visual for one row of an order list: a ViewCell that wraps a three-row grid holding a
 * header (order number and date), a body (image plus status and price), and a tappable bar. Text
 * is bound to properties of the row's binding context. Font sizes come from an orientation markup
 * extension, and colors and alignment come from dynamic resources, so theme changes reach existing
 * rows. CreateServiceProvider gives each markup extension its target object and that object's
 * parent chain, followed by parentValues. parentValues must therefore be set before
 * LoadDataTemplate runs.
 */
using System;
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace draritra
{
	public partial class MyOrderPage : global::Xamarin.Forms.ContentPage
	{
		private sealed partial class OrderRowTemplate
		{
			/// <summary>
			/// Ancestors outside the row, appended after each element's own parents in every
			/// service provider; must be non-null, because CreateServiceProvider reads its Length.
			/// </summary>
			internal object[] parentValues;
			internal MyOrderPage root;

			/// <summary>
			/// Each call builds a fresh tree with its own NameScope, so the name registered for one
			/// row never clashes with another row.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var orderItem = new Grid();
				var cell = new ViewCell();
				var nameScope = new NameScope();
				// The scope is attached to the cell, so "Orderitem" resolves only within this row.
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("Orderitem", orderItem);
				// StyleId receives the registered name only when nothing has set it already.
				if (orderItem.StyleId == null) {
					orderItem.StyleId = "Orderitem";
				}
				orderItem.HeightRequest = 220D;
				orderItem.RowSpacing = 0D;
				orderItem.Margin = new Thickness(10D);
				// Rows are Auto, Star, Auto: the header and button bar take their content height,
				// and the body gets whatever remains of the 220 height request.
				orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				orderItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var header = new StackLayout();
				Grid.SetRow(header, 0);
				header.Padding = new Thickness(10D);
				header.Margin = new Thickness(0D);
				header.HorizontalOptions = LayoutOptions.FillAndExpand;
				header.Orientation = StackOrientation.Horizontal;
				// A dynamic resource rather than a fixed color, so the background follows resource
				// changes at runtime.
				header.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

				var orderNum = new Label();
				orderNum.SetBinding(Label.TextProperty, "OrderNum");
				// Size is 14 on phones and 18 on tablets in either orientation; the parents are
				// listed innermost first: label, stack, grid, cell.
				orderNum.SetBinding(Label.FontSizeProperty, OrientationFontSize(14D, 18D,
					CreateServiceProvider(nameScope, Label.FontSizeProperty, orderNum, header, orderItem, cell)));
				orderNum.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
				orderNum.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
				orderNum.SetDynamicResource(Label.TextColorProperty, "AccentColor");
				header.Children.Add(orderNum);

				var orderDate = new Label();
				orderDate.SetBinding(Label.TextProperty, "Orderdate");
				orderDate.SetBinding(Label.FontSizeProperty, OrientationFontSize(14D, 18D,
					CreateServiceProvider(nameScope, Label.FontSizeProperty, orderDate, header, orderItem, cell)));
				orderDate.HorizontalOptions = LayoutOptions.FillAndExpand;
				// Inverse alignment pushes the date to the edge opposite the order number, and
				// FillAndExpand lets it take the remaining width.
				orderDate.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
				orderDate.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				header.Children.Add(orderDate);
				orderItem.Children.Add(header);

				var body = new Grid();
				Grid.SetRow(body, 1);
				body.Padding = new Thickness(0D);
				body.Margin = new Thickness(0D);
				body.HorizontalOptions = LayoutOptions.FillAndExpand;
				body.VerticalOptions = LayoutOptions.FillAndExpand;
				body.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
				// The image column is fixed at 150 units, and the details column takes the rest of
				// the row's width.
				body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150D) });
				body.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var statusImage = new CachedImage();
				statusImage.SetValue(CachedImage.FadeAnimationEnabledProperty, true);
				// The source is a fixed file, the same for every order, not a binding.
				statusImage.SetValue(CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("icon.png"));
				statusImage.SetValue(CachedImage.AspectProperty, Aspect.AspectFit);
				// No column is set, so the image sits in column 0.
				body.Children.Add(statusImage);

				var details = new StackLayout();
				Grid.SetColumn(details, 1);
				details.Padding = new Thickness(10D);
				details.Spacing = 10D;
				details.VerticalOptions = LayoutOptions.CenterAndExpand;
				details.HorizontalOptions = LayoutOptions.FillAndExpand;

				var status = new Label();
				status.SetBinding(Label.TextProperty, "Status");
				status.SetBinding(Label.FontSizeProperty, OrientationFontSize(14D, 18D,
					CreateServiceProvider(nameScope, Label.FontSizeProperty, status, details, body, orderItem, cell)));
				status.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
				status.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				details.Children.Add(status);

				var orderPrice = new Label();
				orderPrice.SetBinding(Label.TextProperty, "OrderPrice", stringFormat: "{0:0.##.} EGP");
				orderPrice.SetBinding(Label.FontSizeProperty, OrientationFontSize(20D, 24D,
					CreateServiceProvider(nameScope, Label.FontSizeProperty, orderPrice, details, body, orderItem, cell)));
				orderPrice.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
				orderPrice.SetDynamicResource(Label.TextColorProperty, "AccentColor");
				details.Children.Add(orderPrice);
				body.Children.Add(details);
				orderItem.Children.Add(body);

				var buttonBar = new Grid();
				Grid.SetRow(buttonBar, 2);
				buttonBar.HeightRequest = 50D;
				buttonBar.Margin = new Thickness(0D, 3D);
				buttonBar.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
				buttonBar.HorizontalOptions = LayoutOptions.FillAndExpand;
				buttonBar.VerticalOptions = LayoutOptions.FillAndExpand;

				var tapGesture = new TapGestureRecognizer();
				// Resolves the element named orderList through the IReferenceProvider built below;
				// targetProperty is null because the result serves as a binding source, not a
				// property value.
				var orderList = ((IMarkupExtension)new ReferenceExtension { Name = "orderList" }).ProvideValue(
					CreateServiceProvider(nameScope, null, tapGesture, buttonBar, orderItem, cell));
				// The gesture's context becomes the list's BindingContext, so OrderSelectedCommand
				// is looked up there rather than on the row's item.
				tapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: orderList));
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "OrderSelectedCommand");
				// The command parameter is the row's own item, taken from the grid's
				// BindingContext.
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: orderItem));
				buttonBar.GestureRecognizers.Add(tapGesture);

				var labelBtn = new Label();
				var manageOrderText = new TranslateExtension { Key = "ButtonManageOrder" };
				// The translate extension yields a Binding for the text under key
				// "ButtonManageOrder".
				labelBtn.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)manageOrderText).ProvideValue(
					CreateServiceProvider(nameScope, Label.TextProperty, labelBtn, buttonBar, orderItem, cell)));
				labelBtn.HorizontalOptions = LayoutOptions.FillAndExpand;
				labelBtn.HorizontalTextAlignment = TextAlignment.Center;
				labelBtn.VerticalOptions = LayoutOptions.FillAndExpand;
				labelBtn.VerticalTextAlignment = TextAlignment.Center;
				labelBtn.FontSize = 20D;
				labelBtn.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				buttonBar.Children.Add(labelBtn);
				orderItem.Children.Add(buttonBar);

				// The finished tree is attached only after it is fully built.
				cell.View = orderItem;
				return cell;
			}

			/// <summary>
			/// Returns the same value for portrait and landscape, varying only by phone versus
			/// tablet; for example, (20, 24) gives 20 on a phone in any orientation.
			/// </summary>
			private static Binding OrientationFontSize(double phone, double tablet, IServiceProvider serviceProvider)
			{
				var fontSize = new OnOrientationDouble
				{
					PortraitPhone = phone,
					LandscapePhone = phone,
					PortraitTablet = tablet,
					LandscapeTablet = tablet
				};
				return ((IMarkupExtension<Binding>)fontSize).ProvideValue(serviceProvider);
			}

			private IServiceProvider CreateServiceProvider(INameScope nameScope, object targetProperty, params object[] parents)
			{
				// Own parents come first, then parentValues; with 4 parents and 2 parentValues,
				// indexes 0 to 3 hold the row chain and 4 to 5 hold the outer chain.
				var objectAndParents = new object[parents.Length + parentValues.Length];
				Array.Copy(parents, 0, objectAndParents, 0, parents.Length);
				Array.Copy(parentValues, 0, objectAndParents, parents.Length, parentValues.Length);
				var valueTarget = new SimpleValueTargetProvider(objectAndParents, targetProperty, nameScope);
				var serviceProvider = new XamlServiceProvider();
				// The same provider is registered under both interfaces, so target lookups and
				// name lookups share one chain and one scope.
				serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
				serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
				return serviceProvider;
			}
		}
	}
}
