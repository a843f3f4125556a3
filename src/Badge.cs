using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Count badge on the cart icon; with AutoHide it hides itself while its text is empty or 0.
    /// </summary>
    public class Badge : Label
    {
        public static readonly BindableProperty AutoHideProperty =
            BindableProperty.Create(nameof(AutoHide), typeof(bool), typeof(Badge), false, propertyChanged: (b, o, n) => ((Badge)b).UpdateVisibility());

        public bool AutoHide
        {
            get { return (bool)GetValue(AutoHideProperty); }
            set { SetValue(AutoHideProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextProperty.PropertyName)
                UpdateVisibility();
        }

        void UpdateVisibility()
        {
            if (AutoHide)
                IsVisible = !string.IsNullOrEmpty(Text) && Text != "0";
        }
    }
}
