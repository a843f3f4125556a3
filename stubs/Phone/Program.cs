// The phone stand-in's start: does the host's part of opening the app and prints which page shows.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace draritra.Phone
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            PhoneDevice.Init();
            var app = new App();
            PhoneDevice.Start(app);
            var root = (MasterDetailPage)app.MainPage;
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
            Console.WriteLine("Root page: " + root.GetType().Name);
            Console.WriteLine("Master (menu): " + root.Master.GetType().Name);
            Console.WriteLine("Detail: " + Describe(root.Detail));
            foreach (var modal in root.Navigation.ModalStack)
                Console.WriteLine("Shown over it: " + Describe(modal));
            foreach (var entry in ((MainMenuViewModel)root.Master.BindingContext).MainMenuEntries)
                Console.WriteLine("  menu entry: " + entry.Name);
            Console.WriteLine("Texts on the screen:");
            foreach (var text in Texts(((NavigationPage)root.Detail).CurrentPage))
                Console.WriteLine("  " + text);
        }

        static IEnumerable<string> Texts(Element element)
        {
            if (element is Label label && !string.IsNullOrEmpty(label.Text))
                yield return label.Text;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var text in Texts(child))
                    yield return text;
        }

        static string Describe(Page page)
        {
            return page is NavigationPage navigation
                ? "NavigationPage showing " + navigation.CurrentPage.GetType().Name
                : page?.GetType().Name ?? "(none)";
        }
    }
}
