using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using UXDivers.Grial;
using DrariTra.ViewModels;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        private HomePageViewModel homePageViewModel = new HomePageViewModel();
        private readonly List<string> listPageNames;

        public HomePage() : base()
        {
            InitializeComponent();
            BindingContext = homePageViewModel;
            listPageNames = HomeTabBarPageState.Instance.GetPageNames();
            int index = listPageNames.IndexOf("home");
            SelectTabAtIndex(index);
        }

        public void SelectTabAtIndex(int index)
        {
            var selectedIndex = navBar.SelectedIndex;
            // The selection is only assigned when it differs from the current one.
            if (index != selectedIndex)
                navBar.SelectedIndex = index;

            // The outgoing page is told it is hidden before the content is replaced, and the
            // incoming one is told it is shown afterwards, so each GrialPage sees its hide and
            // show calls in that order.
            GrialPage page = contentView.Content as GrialPage;
            if (page != null)
                page.OnHidden();

            contentView.Content = navBar.GetTabAtIndex(index).Page;
            page = contentView.Content as GrialPage;
            if (page != null)
                page.OnShown();
        }

        public void TabSelectedHandler(object sender, EventArgs e)
        {
            // Before switching, the current stateless tab content is returned to its root page if
            // it has navigated deeper.
            var tabPages = contentView.Content as GrialStateLessTabPages;
            if (tabPages != null)
                tabPages.PoptoRootIfNecessary();
            this.CurrentPage = navBar.GetTabAtIndex(navBar.SelectedIndex).Page;
        }

        /// <summary>
        /// Handles the <see cref="GrialTabBar.TabReselected"/> event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        public void TabReselectedHandler(object sender, EventArgs e)
        {
            var home = contentView.Content as GrialStateLessTabPages;
            if (home != null)
                home.PoptoRootIfNecessary();
        }

        public void TabReselectingHandler(object sender, CancelEventArgs e)
        {
            var navigation = contentView.Content as GrialStateLessTabPages;
            // Reselecting is cancelled when the content is not a GrialStateLessTabPages or its
            // stack holds only the root page, since there is nothing to pop.
            if (navigation == null || navigation.Navigation.NavigationStack.Count <= 1)
            {
                e.Cancel = true;
            }
        }

        protected override void OnAppearing()
        {
            // Only Android phones lose the navigation bar. Tablets and other platforms keep it.
            if (Device.RuntimePlatform == Device.Android && Device.Idiom != TargetIdiom.Tablet)
                NavigationPage.SetHasNavigationBar(this, false);
        }

        private void OnTabSelected(object sender, TabEventArgs args)
        {

        }

        private void OnTabUnSelected(object sender, TabEventArgs args)
        {

        }
    }
}
