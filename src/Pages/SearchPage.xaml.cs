/*
 * Only loads the page's XAML layout; it refreshes nothing when it appears.
 */
using Xamarin.Forms.Xaml;

namespace PERLS.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : BasePage
    {
        public SearchPage() => InitializeComponent();
    }
}
