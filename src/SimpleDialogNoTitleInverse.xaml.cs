/*
 * Shows a popup with caller-supplied title and body text in two labels, and on close pops the
 * topmost popup off the popup navigation stack with animation.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialogNoTitleInverse
    {
        public SimpleDialogNoTitleInverse()
        {
            InitializeComponent();
        }

        public SimpleDialogNoTitleInverse(string title, string body)
        {
            InitializeComponent();
            TitleLbL.Text = title;
            BodyLbL.Text = body;
        }

        void OnClose(object sender, EventArgs e)
        {
            // The returned task isn't awaited, so the handler returns before the close animation
            // completes.
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
