// Stand-in for FFImageLoading.Svg.Forms: the cached image the app uses for .svg sources; it behaves as CachedImage.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
