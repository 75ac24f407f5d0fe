/*
 * Shows badges under a custom navigation bar. Each time the page appears, it clears the list
 * selection and refreshes the data if a badges view model is bound.
 */
using PERLS.Data.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PERLS.Pages
{
    public partial class BadgesPage : BasePage
    {
        public BadgesPage()
        {
            InitializeComponent();
        }

        protected override bool UsesCustomNavigationBar => true;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Collection.SelectedItem = null;
            if (BindingContext is BadgesCollectionViewModel badgeModel)
            {
                badgeModel.Refresh();
            }
        }
    }
}
