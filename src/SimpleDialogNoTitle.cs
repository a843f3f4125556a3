/*
 * Popup page whose two-string constructor fills the XAML labels TitleLbL and BodyLbL, and whose
 * OnClose handler pops the topmost popup with animation.
 */
using System;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class SimpleDialogNoTitle : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SimpleDialogNoTitle()
        {
            InitializeComponent();
        }

        public SimpleDialogNoTitle(String title, String body)
        {
            InitializeComponent();
            // The labels are set after InitializeComponent, which creates them from the XAML.
            TitleLbL.Text = title;
            BodyLbL.Text = body;
        }

        private void OnClose(Object sender, EventArgs e)
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
