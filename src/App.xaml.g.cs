namespace draritra {
        using Xamarin.Forms;
        using Xamarin.Forms.Xaml;
        
        
        public partial class App : global::Xamarin.Forms.Application {
            
            private static Grid CreateCheckTemplateContent() {
                var root = new Grid();
                var nameScope = new global::Xamarin.Forms.Internals.NameScope();
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(root, nameScope);

                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var uncheckedGrid = new Grid();
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Unchecked", uncheckedGrid);
                if (uncheckedGrid.StyleId == null) {
                    uncheckedGrid.StyleId = "Unchecked";
                }
                Grid.SetColumn(uncheckedGrid, 0);

                var uncheckedFrame = new Frame {
                    Padding = new Thickness(0),
                    CornerRadius = 13f,
                    WidthRequest = 26,
                    HeightRequest = 26,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false
                };
                uncheckedFrame.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("UncheckedBackgroundColor"));
                uncheckedFrame.SetBinding(Frame.OutlineColorProperty, new TemplateBinding("UncheckedBorderColor"));
                uncheckedGrid.Children.Add(uncheckedFrame);
                root.Children.Add(uncheckedGrid);

                var checkedGrid = new Grid();
                ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Checked", checkedGrid);
                if (checkedGrid.StyleId == null) {
                    checkedGrid.StyleId = "Checked";
                }
                Grid.SetColumn(checkedGrid, 0);

                var checkedFrame = new Frame {
                    Padding = new Thickness(0),
                    CornerRadius = 13f,
                    WidthRequest = 26,
                    HeightRequest = 26,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false,
                    BackgroundColor = Color.Transparent
                };
                checkedFrame.SetBinding(Frame.OutlineColorProperty, new TemplateBinding("CheckedBorderColor"));

                var checkedFill = new Frame {
                    Margin = new Thickness(3),
                    CornerRadius = 10f,
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    HasShadow = false
                };
                checkedFill.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("CheckedBackgroundColor"));
                checkedFill.SetValue(Frame.OutlineColorProperty, Color.Transparent);
                checkedFrame.Content = checkedFill;
                checkedGrid.Children.Add(checkedFrame);

                var checkIcon = new Label();
                checkIcon.SetDynamicResource(VisualElement.StyleProperty, "FontIconFill");
                checkIcon.Text = "\uE93A";
                checkIcon.SetBinding(Label.TextColorProperty, new TemplateBinding("IconColor"));
                checkIcon.SetBinding(Label.FontSizeProperty, new TemplateBinding("IconFontSize"));
                checkIcon.HorizontalOptions = LayoutOptions.Center;
                checkIcon.VerticalOptions = LayoutOptions.Center;
                checkedGrid.Children.Add(checkIcon);
                root.Children.Add(checkedGrid);

                var presenter = new ContentPresenter {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(presenter, 1);
                root.Children.Add(presenter);

                return root;
            }
        }
    }
