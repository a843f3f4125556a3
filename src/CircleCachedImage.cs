using FFImageLoading.Forms;

namespace draritra
{
    /// <summary>
    /// The round profile picture of the menu and the account pages.
    /// </summary>
    public class CircleCachedImage : CachedImage
    {
    }
}
