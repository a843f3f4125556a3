/*
 * A popup page that closes itself from its close handler by popping the top page off the popup
 * plugin's navigation stack.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialog : PopupPage
    {
        public SimpleDialog()
        {
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            // Pops whichever popup is topmost, with animation, so it closes this dialog only while
            // it is on top.
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
