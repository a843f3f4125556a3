/*
 * A title-bar view that exposes two bindable text values, Title and BadgeCount, both starting as
 * empty strings and bound two-way by default. Its two tap handlers push a cart list page or a
 * search page through the view's own Navigation.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTitleView: ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                nameof(Title),
                typeof(string),
                typeof(CustomTitleView),
                string.Empty,
                BindingMode.TwoWay);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The count is held as a string, so any binding source must supply already-formatted text.
        /// </summary>
        public static readonly BindableProperty BadgeCountProperty =
           BindableProperty.Create(
               nameof(BadgeCount),
               typeof(string),
               typeof(CustomTitleView),
               string.Empty,
               BindingMode.TwoWay);

        public string BadgeCount
        {
            get => (string)GetValue(BadgeCountProperty);
            set => SetValue(BadgeCountProperty, value);
        }

        public ICommand LoadCartItemsCommand { get; private set; }
        public CustomTitleView()
        {
            // Loads the markup-defined child elements for this partial class.
            InitializeComponent();


        }
        /// <summary>
        /// Each tap pushes a newly created CartListPage.
        /// </summary>
        async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());

        }
        async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());

        }

    }
}
