/*
 * Builds the login screen entirely in code and binds its fields, buttons and busy overlay by
 * property name to the LoginViewModel that the constructor sets as BindingContext. Texts come
 * through TranslateExtension bindings, and styles and colours come from application resources.
 * Values set with SetDynamicResource follow later resource changes, while StaticResource values
 * are read once. IsBusy shows the dimmed overlay and spinner, and IsNotBusy gates the login
 * button.
 */
using System;
using System.Threading.Tasks;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Created inside InitializeComponent, so the constructor can only attach its tap after
        /// that call.
        /// </summary>
        Label forgetPasswordLbL;
        ActivityIndicator syncIndicator;
        Grid syncIndicatorGrid;

        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(Navigation);
            // Stores the default country in a static field of SearchCountryPage.
            SearchCountryPage.countryPhoneCode = new CountriesListViewModel(Navigation).DefaultCountry;
            
            this.SetValue(NavigationPage.HasNavigationBarProperty, false);

            Device.SetFlags(new string[] { "Brush_Experimental", "Shapes_Experimental" });
            BackgroundColor = (Color)Application.Current.Resources["BasePageColor"];

            this.Appearing += LoginPage_Appearing;
            // The forgot-password label also binds ForgetPasswordCommand, which the view model
            // does not offer, so this tap alone opens the page.
            forgetPasswordLbL.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {                                        
                    await Forgotpassword();
                })
            });
           
        }

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            SetTranslation(this, TitleProperty, "PageTitleLogin");
            this.SetDynamicResource(VisualElement.BackgroundProperty, "BasePageColor");

            var logo = new Image
            {
                Source = "bplogo.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(logo, 0);

            var signInLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)StaticResource("LabelBoldStyle"),
                FontSize = new OnIdiom<double> { Phone = 30, Tablet = 40 }
            };
            SetTranslation(signInLabel, Label.TextProperty, "LabelSignIn");
            signInLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

            var phoneIcon = new Label
            {
                FontSize = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uE9CD",
                FontFamily = (string)StaticResource("IconsFontFamily")
            };
            phoneIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

            var phoneEntry = new Entry
            {
                Keyboard = Keyboard.Telephone,
                MaxLength = 11,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            phoneEntry.SetBinding(Entry.TextProperty, "Phone");
            SetTranslation(phoneEntry, Entry.PlaceholderProperty, "StringPhone");

            var phoneRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 14,
                Children = { phoneIcon, phoneEntry }
            };

            var phoneError = new RoundedLabel
            {
                Style = (Style)StaticResource("ValidationEntryErrorStyle")
            };
            phoneError.SetBinding(VisualElement.IsVisibleProperty, "PhoneErrorMsgVisible");
            phoneError.SetBinding(RoundedLabel.TextProperty, "PhoneErrorMsg");

            var phoneSection = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10,
                Children = { phoneRow, phoneError }
            };
            phoneSection.SetDynamicResource(VisualElement.BackgroundProperty, "BasePageColor");

            var passwordIcon = new Label
            {
                FontSize = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uE98D",
                FontFamily = (string)StaticResource("IconsFontFamily")
            };
            passwordIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

            var passwordEntry = new Entry
            {
                IsPassword = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            passwordEntry.SetBinding(Entry.TextProperty, "Password");
            SetTranslation(passwordEntry, Entry.PlaceholderProperty, "StringPassword");

            var passwordRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 14,
                Children = { passwordIcon, passwordEntry }
            };

            var passwordError = new RoundedLabel
            {
                Style = (Style)StaticResource("ValidationEntryErrorStyle")
            };
            passwordError.SetBinding(VisualElement.IsVisibleProperty, "PasswordErrorMsgVisible");
            passwordError.SetBinding(RoundedLabel.TextProperty, "PasswordErrorMsg");

            var passwordSection = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10,
                Children = { passwordRow, passwordError }
            };
            passwordSection.SetDynamicResource(VisualElement.BackgroundProperty, "BasePageColor");

            var guestLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SetTranslation(guestLabel, Label.TextProperty, "Continue as guest");
            guestLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            guestLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            AddTapCommand(guestLabel, "ContinueAsGuestCommand");

            forgetPasswordLbL = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(forgetPasswordLbL, 1);
            SetTranslation(forgetPasswordLbL, Label.TextProperty, "ButtonForgotPassword");
            forgetPasswordLbL.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
            forgetPasswordLbL.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            AddTapCommand(forgetPasswordLbL, "ForgetPasswordCommand");

            var linksGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 10,
                Children = { guestLabel, forgetPasswordLbL }
            };

            var form = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 20,
                Children = { phoneSection, passwordSection, linksGrid }
            };

            var loginButton = new Button
            {
                Margin = new Thickness(40, 0),
                Style = (Style)StaticResource("PrimaryActionButtonStyle"),
                FontFamily = (string)StaticResource("AppBoldFontFamily"),
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(40, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            loginButton.SetBinding(Button.CommandProperty, "OnLoginCommand");
            loginButton.SetBinding(VisualElement.IsEnabledProperty, "IsNotBusy");
            SetTranslation(loginButton, Button.TextProperty, "StringLogin");

            var socialLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = new OnIdiom<double> { Phone = 20, Tablet = 25 }
            };
            SetTranslation(socialLabel, Label.TextProperty, "LabelOrViaSocialMedia");
            socialLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

            var socialIconSize = new OnIdiom<double> { Phone = 40, Tablet = 50 };

            var facebookButton = new ImageButton
            {
                Source = "FBIcon.png",
                Aspect = Aspect.AspectFit,
                Background = Brush.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = socialIconSize,
                HeightRequest = socialIconSize
            };
            facebookButton.SetBinding(ImageButton.CommandProperty, "OnFBLoginCommand");

            var googleButton = new ImageButton
            {
                IsVisible = Device.RuntimePlatform == Device.Android,
                Source = "GIcon.png",
                Aspect = Aspect.AspectFit,
                Background = Brush.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = socialIconSize,
                HeightRequest = socialIconSize
            };
            googleButton.SetBinding(ImageButton.CommandProperty, "OnGoogleLoginCommand");

            var appleBackground = new RoundedLabel
            {
                WidthRequest = socialIconSize,
                HeightRequest = socialIconSize,
                CornerRadius = new OnIdiom<double> { Phone = 20, Tablet = 25 },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            appleBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "BaseTextColor");

            var appleIcon = new Image
            {
                Source = "appleIcon.png",
                Margin = new Thickness(7),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            var appleButton = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = socialIconSize,
                HeightRequest = socialIconSize,
                IsVisible = Device.RuntimePlatform == Device.iOS,
                Children = { appleBackground, appleIcon }
            };
            AddTapCommand(appleButton, "OnAppleLoginCommand");

            var socialButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { facebookButton, googleButton, appleButton }
            };

            var cardContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20,
                Children = { signInLabel, form, loginButton, socialLabel, socialButtons }
            };
            cardContent.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "RegistrationCardsRegistrationTemplatePadding");

            var scroll = new ScrollView
            {
                Padding = (Thickness)StaticResource("MainWrapperPadding"),
                Content = cardContent
            };
            scroll.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Bottom);

            var card = new CardView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(card, 1);
            card.SetDynamicResource(View.MarginProperty, "RegistrationCardsTemplateMargin");
            card.SetValue(CardView.CornerRadiusProperty, 40d);
            card.Children.Add(scroll);

            var notRegisteredSpan = new Span
            {
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20 }
            };
            SetTranslation(notRegisteredSpan, Span.TextProperty, "StringNotRegistered");
            notRegisteredSpan.SetDynamicResource(Span.TextColorProperty, "OverImageTextColor");

            var signUpSpan = new Span
            {
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20 }
            };
            SetTranslation(signUpSpan, Span.TextProperty, "StringSignUp");
            signUpSpan.SetDynamicResource(Span.TextColorProperty, "AccentColor");

            var signUpLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20 },
                FormattedText = new FormattedString { Spans = { notRegisteredSpan, signUpSpan } }
            };
            Grid.SetRow(signUpLabel, 2);
            AddTapCommand(signUpLabel, "OnGoSignUpCommand");

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 20,
                Padding = new Thickness(20),
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { logo, card, signUpLabel }
            };

            var backgroundGrid = new Grid
            {
                Children =
                {
                    new Image { Source = "bg.png", Aspect = Aspect.Fill },
                    mainGrid
                }
            };

            syncIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            syncIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");

            syncIndicatorGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Image { Source = "ShadowBG.png", Aspect = Aspect.AspectFill, Opacity = 0.5 },
                    syncIndicator
                }
            };
            syncIndicatorGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            Content = new Grid
            {
                Children = { backgroundGrid, syncIndicatorGrid }
            };
        }

        /// <summary>
        /// Reads the value once at build time, so later changes to the resource are not picked up.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static void SetTranslation(BindableObject target, BindableProperty property, string key)
        {
            var translation = new TranslateExtension { Key = key };
            // Uses the Binding that TranslateExtension produces, so the text follows its
            // translation source.
            target.SetBinding(property, ((IMarkupExtension<Binding>)translation).ProvideValue(null));
        }

        private static void AddTapCommand(View view, string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path resolves against the BindingContext that the recognizer inherits from its
            // view.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            view.GestureRecognizers.Add(tap);
        }

        private void LoginPage_Appearing(object sender, EventArgs e)
        {
            // Hides the busy overlay each time the page appears, through the IsBusy value it is
            // bound to, so the binding stays.
            ((LoginViewModel)BindingContext).IsBusy = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();           
        }

        private async Task Forgotpassword()
        {
            // Pushes the page from the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
            Navigation.PushAsync(new ForgetPasswordPage());
            });
        }
    }
}
