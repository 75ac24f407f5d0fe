// Stand-in for FFImageLoading.Svg.Forms (not served): an SVG image is shown like any other image.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
