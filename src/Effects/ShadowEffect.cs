using Xamarin.Forms;

namespace PERLS.Effects
{
    /// <summary>
    /// A shadow behind the element, drawn by the device's renderer.
    /// </summary>
    public class ShadowEffect : RoutingEffect
    {
        public ShadowEffect() : base("PERLS.ShadowEffect")
        {
        }

        public float Radius { get; set; }

        public Color Color { get; set; }

        public bool IsVisible { get; set; } = true;
    }
}
