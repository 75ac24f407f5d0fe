/*
 * Refreshes a ListViewModel binding context each time the list page appears. The subclasses differ
 * only in code: one shows the search control, and one opens a certificate's detail page on
 * selection.
 */
using PERLS.Data.ViewModels;
using Xamarin.Forms.Xaml;

namespace PERLS.Pages
{
    /// <summary>
    /// A list of the view model's items, loaded again each time the page appears.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemListPage : BasePage
    {
        public ItemListPage() => InitializeComponent();

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ListViewModel)?.Refresh();
        }
    }

    public class FollowingPage : ItemListPage
    {
    }

    public class PodcastsOverviewPage : ItemListPage
    {
    }

    public class LearnerNotesPage : ItemListPage
    {
    }

    public class SearchableListPage : ItemListPage
    {
        /// <summary>
        /// The base constructor has already run InitializeComponent, so Search exists by now.
        /// </summary>
        public SearchableListPage() => Search.IsVisible = true;
    }

    public class CertificatesPage : ItemListPage
    {
        public CertificatesPage() => Collection.SelectionChanged += (sender, args) =>
        {
            // Only a selected certificate opens a page; any other selection, including clearing
            // it, does nothing.
            if (Collection.SelectedItem is CertificateViewModel certificate)
            {
                Navigation.PushAsync(new CertificateDetailPage(certificate));
            }
        };
    }
}
