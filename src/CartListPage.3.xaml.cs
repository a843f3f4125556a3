#pragma warning disable 1591

namespace draritra {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Orders\\CartListPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CartListPage : global::Xamarin.Forms.ContentPage {
        private sealed class oi {
            internal object[] parentValues;
            internal CartListPage root;
        }
        
        private void __InitComponentRuntime() {
            // Must run before the lookups below, because the named elements exist in the page's
            // name scope only once the markup is loaded.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CartListPage));
            // Each string must match an x:Name in CartListPage.xaml whose element has the
            // requested type.
            main = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(this, "main");
            TitleLbL = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "TitleLbL");
            cartlistView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "cartlistView");
            syncIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator>(this, "syncIndicator");
        }
    }
}

#pragma warning restore 1591
