/*
 * Loads its XAML layout and asks a ListViewModel binding context to refresh each time the page
 * appears; other binding contexts are ignored.
 */
using PERLS.Data.ViewModels;
using Xamarin.Forms.Xaml;

namespace PERLS.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardCardDeckPage : BasePage
    {
        public DashboardCardDeckPage() => InitializeComponent();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ListViewModel)?.Refresh();
        }
    }
}
