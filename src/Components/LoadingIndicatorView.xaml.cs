/*
 * Popup page whose whole layout comes from its XAML, compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingIndicatorView : PopupPage
    {
        public LoadingIndicatorView()
        {
            // Builds the XAML-declared content; without this call the page has no content.
            InitializeComponent();
        }
    }
}
