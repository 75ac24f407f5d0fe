/*
 * Loads its XAML layout and refreshes a ListViewModel binding context whenever the page appears;
 * any other context is skipped.
 */
using PERLS.Data.ViewModels;
using Xamarin.Forms.Xaml;

namespace PERLS.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupsPage : BasePage
    {
        public GroupsPage() => InitializeComponent();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ListViewModel)?.Refresh();
        }
    }
}
