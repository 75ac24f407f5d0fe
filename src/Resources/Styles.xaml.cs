/*
 * Loads the XAML markup for the Styles resource dictionary into this instance at runtime.
 */
using Xamarin.Forms.Xaml;

namespace PERLS.Resources
{
    public partial class Styles
    {
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::PERLS.Resources.Styles));
        }
    }
}
