/*
 * Builds a new visual tree for one popular-product item on each call: a two-column grid with a
 * shadowed image cell on the left and a stack of name, price and brand labels on the right.
 * LoadDataTemplate creates each element and wires its bindings and dynamic resources. It resolves
 * static resources and markup extensions through service providers built by CreateServiceProvider.
 * Each provider joins the element's local ancestors to the outer parentValues chain, so a lookup
 * can climb past this grid into the page. parentValues must therefore be set before
 * LoadDataTemplate runs.
 */
using System;
using System.Reflection;
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace draritra
{
	public partial class HomePage : ContentPage
	{
		private sealed partial class EnglishPopularItemTemplate
		{
			/// <summary>
			/// Outer ancestor chain, appended after every local chain; if it is still null, the
			/// first CreateServiceProvider call throws.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Each call returns a fresh grid with its own name scope, so items built from this
			/// template never share registered names.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var popularItem = new Grid();
				var nameScope = new NameScope();
				NameScope.SetNameScope(popularItem, nameScope);
				((INameScope)nameScope).RegisterName("popularItem", popularItem);
				if (popularItem.StyleId == null)
				{
					popularItem.StyleId = "popularItem";
				}
				popularItem.VerticalOptions = LayoutOptions.FillAndExpand;
				popularItem.HorizontalOptions = LayoutOptions.FillAndExpand;
				popularItem.ColumnSpacing = 5;
				popularItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
				// Star widths split the space left after the 5-unit column spacing 1:2; a 305-wide
				// item gives about 100 to the image column and 200 to the details.
				popularItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				popularItem.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

				var tapGesture = new TapGestureRecognizer();
				// The reference is resolved through a provider whose parent chain runs from the
				// gesture and grid out into parentValues, which is how a name outside this
				// template can be reached.
				var popularListview = new ReferenceExtension { Name = "PopularListview" }.ProvideValue(
					CreateServiceProvider(new object[] { tapGesture, popularItem }, typeof(BindingExtension).GetRuntimeProperty("Source"), nameScope));
				// The gesture takes the list view's BindingContext, so the command below resolves
				// PopularItemSelectedCommand there, while the parameter binding passes this item's
				// own data object.
				tapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: popularListview));
				tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PopularItemSelectedCommand"));
				tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: popularItem));
				popularItem.GestureRecognizers.Add(tapGesture);

				var imageFrame = new Grid();
				Grid.SetColumn(imageFrame, 0);
				imageFrame.HorizontalOptions = LayoutOptions.Fill;
				imageFrame.VerticalOptions = LayoutOptions.FillAndExpand;
				imageFrame.Margin = new Thickness(5);
				imageFrame.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
				imageFrame.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 3d);
				imageFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

				var image = new CachedImage();
				image.FadeAnimationEnabled = true;
				var imageParents = new object[] { image, imageFrame, popularItem };
				// Both resources are resolved with the image, its frame and the grid as nearest
				// parents; the key is used exactly as it stands.
				var imageConverter = new StaticResourceExtension { Key = "ImageUrlConverte" }.ProvideValue(
					CreateServiceProvider(imageParents, typeof(BindingExtension).GetRuntimeProperty("Converter"), nameScope));
				var loadingIcon = new StaticResourceExtension { Key = "LoadingIcon" }.ProvideValue(
					CreateServiceProvider(imageParents, typeof(BindingExtension).GetRuntimeProperty("FallbackValue"), nameScope));
				// IconName goes through the converter to become the image source; the fallback is
				// shown when the binding cannot produce a value.
				image.SetBinding(CachedImage.SourceProperty, new Binding("IconName")
				{
					Converter = (IValueConverter)imageConverter,
					FallbackValue = loadingIcon
				});
				image.HorizontalOptions = LayoutOptions.Center;
				image.VerticalOptions = LayoutOptions.Center;
				image.Aspect = Aspect.AspectFit;
				imageFrame.Children.Add(image);
				popularItem.Children.Add(imageFrame);

				var details = new StackLayout();
				Grid.SetColumn(details, 1);
				details.HorizontalOptions = LayoutOptions.FillAndExpand;
				details.VerticalOptions = LayoutOptions.CenterAndExpand;
				details.Spacing = 2;

				var nameLabel = new Label();
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
				nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
				nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
				nameLabel.MaxLines = 2;
				nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
				// The extension yields a binding, so the size follows device and orientation: a
				// portrait phone gets 12 and a landscape tablet 16.
				nameLabel.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)new OnOrientationDouble
				{
					PortraitPhone = 12,
					LandscapePhone = 14,
					PortraitTablet = 14,
					LandscapeTablet = 16
				}).ProvideValue(CreateServiceProvider(new object[] { nameLabel, details, popularItem }, Label.FontSizeProperty, nameScope)));
				details.Children.Add(nameLabel);

				var priceLabel = new Label();
				// "0.##" keeps at most two decimals and drops trailing zeros: 12 shows as "EGP
				// 12", 12.5 as "EGP 12.5" and 12.346 as "EGP 12.35".
				priceLabel.SetBinding(Label.TextProperty, new Binding("ItemPrice", stringFormat: "EGP {0:0.##}"));
				priceLabel.IsVisible = false;
				// The style is looked up with the label, details stack and grid as the nearest
				// parents before the outer chain.
				priceLabel.Style = (Style)new StaticResourceExtension { Key = "LabelBoldStyle" }.ProvideValue(
					CreateServiceProvider(new object[] { priceLabel, details, popularItem }, VisualElement.StyleProperty, nameScope));
				priceLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
				priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
				priceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
				priceLabel.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)new OnOrientationDouble
				{
					PortraitPhone = 10,
					LandscapePhone = 10,
					PortraitTablet = 12,
					LandscapeTablet = 12
				}).ProvideValue(CreateServiceProvider(new object[] { priceLabel, details, popularItem }, Label.FontSizeProperty, nameScope)));
				details.Children.Add(priceLabel);

				var brandLabel = new Label();
				brandLabel.SetBinding(Label.TextProperty, new Binding("BrandName"));
				brandLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
				brandLabel.Style = (Style)new StaticResourceExtension { Key = "LabelBoldStyle" }.ProvideValue(
					CreateServiceProvider(new object[] { brandLabel, details, popularItem }, VisualElement.StyleProperty, nameScope));
				brandLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
				brandLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
				brandLabel.SetBinding(Label.FontSizeProperty, ((IMarkupExtension<Binding>)new OnOrientationDouble
				{
					PortraitPhone = 10,
					LandscapePhone = 10,
					PortraitTablet = 12,
					LandscapeTablet = 12
				}).ProvideValue(CreateServiceProvider(new object[] { brandLabel, details, popularItem }, Label.FontSizeProperty, nameScope)));
				details.Children.Add(brandLabel);

				popularItem.Children.Add(details);
				return popularItem;
			}

			/// <summary>
			/// Builds a provider whose parent list starts with localParents, nearest first, then
			/// parentValues. For example, three local parents and two outer ones give a five-entry
			/// array. The same target provider is registered as both IProvideValueTarget and
			/// IReferenceProvider, so one object serves both target and name lookups.
			/// </summary>
			private XamlServiceProvider CreateServiceProvider(object[] localParents, object targetProperty, INameScope nameScope)
			{
				var parents = new object[localParents.Length + parentValues.Length];
				Array.Copy(localParents, 0, parents, 0, localParents.Length);
				Array.Copy(parentValues, 0, parents, localParents.Length, parentValues.Length);
				var valueTargetProvider = new SimpleValueTargetProvider(parents, targetProperty, nameScope);
				var serviceProvider = new XamlServiceProvider();
				serviceProvider.Add(typeof(IProvideValueTarget), valueTargetProvider);
				serviceProvider.Add(typeof(IReferenceProvider), valueTargetProvider);
				return serviceProvider;
			}
		}
	}
}
