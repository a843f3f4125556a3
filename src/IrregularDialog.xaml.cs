/*
 * Popup page built from compiled XAML whose close handler removes the topmost popup from the popup
 * stack with animation.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IrregularDialog : Rg.Plugins.Popup.Pages.PopupPage
    {
        public IrregularDialog()
        {
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            // The returned task isn't awaited, so the handler returns before the popup finishes
            // closing.
            PopupNavigation.Instance.PopAsync(true);
        }

    }
}
