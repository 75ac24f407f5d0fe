/*
 * Shows the item's image scaled to fill a styled frame, cropped to fit. The frame's background is
 * the item's alternate colour, and IsSelected switches its shadow on. The bindings target the
 * inherited ItemView properties, with the tile itself as binding context.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace PERLS.Components
{
    /// <summary>
    /// The item's image on its alt colour, outlined while selected.
    /// </summary>
    public class Tile : ItemView
    {
        public Tile()
        {
            var image = new CachedImage { Aspect = Aspect.AspectFill, BindingContext = this };
            image.SetBinding(Xamarin.Forms.Image.SourceProperty, nameof(Image));
            var frame = new Frame { Content = image, BindingContext = this };
            frame.SetDynamicResource(StyleProperty, "Tile");
            frame.SetBinding(BackgroundColorProperty, nameof(AltColor));
            frame.SetBinding(Frame.HasShadowProperty, nameof(IsSelected));
            Content = frame;
        }
    }
}
