/*
 * Builds the list cell for one order item: a row with quantity, name and price, and below it five
 * star labels that show only when the item's ShowReview is true and that run ReviewItemCommand
 * when tapped. LoadDataTemplate creates every view and registers the named ones in a name scope
 * held by the cell. Register, OrientationFontSize and FindStyle are helpers for that method.
 * parentValues must be set before LoadDataTemplate runs, because it supplies both the owning page
 * and the ancestors searched for styles.
 */
using global::System;
using global::System.Linq;
namespace draritra {
    using global::UXDivers.Grial;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Internals;
    using global::Xamarin.Forms.Xaml;
    using global::Xamarin.Forms.Xaml.Internals;
    
    public partial class OrderDetailsPage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class OrderItemTemplate {
            /// <summary>
            /// Ancestor objects, searched in order for the owning OrderDetailsPage and for style
            /// resources; if this is null, the OfType calls throw.
            /// </summary>
            internal object[] parentValues;
            internal OrderDetailsPage root;
            
            /// <summary>
            /// Returns a new ViewCell on each call, so every row gets its own views, and all
            /// bindings resolve against the row's order item inherited from the cell.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                var scope = new NameScope();
                // A scope per cell keeps the names "item" and S1 to S5 apart from row to row
                // instead of clashing across the list.
                NameScope.SetNameScope(cell, scope);
                
                var item = new StackLayout {
                    Padding = new Thickness(0d, 10d),
                    Spacing = 10d
                };
                Register(scope, "item", item);
                
                var grid = new Grid {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 8d
                };
                // The Auto columns for quantity and price size to their text and the star column
                // takes the rest, so a long name is cut in the middle within two lines rather than
                // pushing the price off the row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                
                var quantityLabel = new Label {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(quantityLabel, 0);
                quantityLabel.SetBinding(Label.TextProperty, "ItemQty");
                // The font size follows device and orientation: 14 on phones and 18 on tablets, in
                // either orientation.
                quantityLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(quantityLabel, scope));
                // Dynamic resources pick up changes to the resource values, putting the quantity
                // at the layout direction's start and the price at its inverse side.
                quantityLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
                quantityLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                quantityLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                grid.Children.Add(quantityLabel);
                
                var nameLabel = new Label {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.MiddleTruncation,
                    MaxLines = 2
                };
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(nameLabel, scope));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                grid.Children.Add(nameLabel);
                
                var priceLabel = new Label {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(priceLabel, 2);
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "{0:0.##.} EGP"));
                priceLabel.SetBinding(Label.FontSizeProperty, OrientationFontSize(priceLabel, scope));
                priceLabel.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
                priceLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
                priceLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                grid.Children.Add(priceLabel);
                
                item.Children.Add(grid);
                
                var review = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5d,
                    VerticalOptions = LayoutOptions.Center
                };
                review.SetBinding(VisualElement.IsVisibleProperty, "ShowReview");
                review.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionInverseHorizontalOptions");
                
                var page = parentValues.OfType<OrderDetailsPage>().FirstOrDefault();
                var listView = page?.FindByName<object>("itemListView");
                var tap = new TapGestureRecognizer();
                // The tap's binding context is the list view's BindingContext rather than the
                // order item, so ReviewItemCommand is looked up on that object.
                tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: listView));
                tap.SetBinding(TapGestureRecognizer.CommandProperty, "ReviewItemCommand");
                // The parameter is the stack layout's BindingContext, inherited from the cell, so
                // the command receives the order item of the tapped row.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: item));
                review.GestureRecognizers.Add(tap);
                
                // The style is looked up once before the loop and shared by all five stars; it is
                // null when no resource has the key.
                var fontIcon = FindStyle("FontIcon");
                foreach (var name in new[] { "S1", "S2", "S3", "S4", "S5" }) {
                    var star = new Label {
                        Text = "\uE9FF",
                        Style = fontIcon,
                        FontSize = 25d,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    star.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                    Register(scope, name, star);
                    review.Children.Add(star);
                }
                
                item.Children.Add(review);
                cell.View = item;
                return cell;
            }
            
            /// <summary>
            /// Registers the element under its name and fills StyleId only when it is unset, so an
            /// existing id is kept.
            /// </summary>
            private static void Register(INameScope scope, string name, Element element) {
                scope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
            
            /// <summary>
            /// Runs OnOrientationDouble as a markup extension to get a Binding, passing a value
            /// target of the given object and Label.FontSizeProperty, so the target property is
            /// FontSizeProperty whatever object is passed.
            /// </summary>
            private static BindingBase OrientationFontSize(BindableObject target, INameScope scope) {
                var fontSize = new OnOrientationDouble {
                    PortraitPhone = 14d,
                    LandscapePhone = 14d,
                    PortraitTablet = 18d,
                    LandscapeTablet = 18d
                };
                var services = new XamlServiceProvider();
                services.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { target }, Label.FontSizeProperty, scope));
                return ((IMarkupExtension<Binding>)fontSize).ProvideValue(services);
            }
            
            private Style FindStyle(string key) {
                // The first visual ancestor whose resources hold the key wins; if that value is
                // not a Style the result is null, and the search stops there without checking the
                // application resources.
                foreach (var parent in parentValues.OfType<VisualElement>()) {
                    if (parent.Resources != null && parent.Resources.TryGetValue(key, out var value)) {
                        return value as Style;
                    }
                }
                // Application resources are checked only when no ancestor has the key, and the
                // method returns null when there is no current application or no entry for the
                // key.
                var resources = Application.Current?.Resources;
                if (resources != null && resources.TryGetValue(key, out var appValue)) {
                    return appValue as Style;
                }
                return null;
            }
        }
    }
}
