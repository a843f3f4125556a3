// Stand-in for Rg.Plugins.Popup: the stack of open popups, pushed and popped in memory with the pages' appearing/disappearing raised.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly IPopupNavigation instance = new PopupNavigationStack();

        public static IPopupNavigation Instance => instance;

        sealed class PopupNavigationStack : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();
            // Popups this stack attached to the application, so it can detach them again.
            readonly HashSet<PopupPage> parented = new HashSet<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                    return Task.FromException(new ArgumentNullException(nameof(page)));
                if (stack.Contains(page))
                    return Task.FromException(new InvalidOperationException("The page is already in the popup stack."));

                // Like any shown page, a popup sits under the application, so its DynamicResources and styles resolve.
                if (page.Parent == null && Application.Current != null)
                {
                    page.Parent = Application.Current;
                    parented.Add(page);
                }
                stack.Add(page);
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0)
                    return Task.FromException(new InvalidOperationException("No popup page to pop: the popup stack is empty."));

                var page = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
                page.SendDisappearing();
                if (parented.Remove(page))
                    page.Parent = null;
                return Task.CompletedTask;
            }
        }
    }
}
