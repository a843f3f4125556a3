// Stand-in for Xamarin.Essentials: the phone's clipboard, holding whatever text a test puts on it.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Clipboard
    {
        /// <summary>Test switch: the clipboard's text; null means the clipboard is empty.</summary>
        public static string Text { get; set; }

        public static bool HasText => !string.IsNullOrEmpty(Text);

        public static Task<string> GetTextAsync() => Task.FromResult(Text);
    }
}
