/*
 * Lays out the binding context's Items in a scrolling vertical stack, with a view chosen for each
 * item. Each time the page appears, it asks a ListViewModel binding context to refresh.
 */
using PERLS.Components.Blocks;
using PERLS.Data.ViewModels;
using PERLS.Data.ViewModels.Blocks;
using Xamarin.Forms;

namespace PERLS.Pages
{
    /// <summary>
    /// The dashboard's blocks in their order: a banner block as a banner, a card block as a deck.
    /// </summary>
    public class EnhancedDashboardPage : BasePage
    {
        public EnhancedDashboardPage()
        {
            var blocks = new StackLayout { Padding = (double)Application.Current.Resources["Space"] };
            blocks.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ListViewModel.Items));
            BindableLayout.SetItemTemplateSelector(blocks, new BlockTemplateSelector());
            Content = new ScrollView { Content = blocks };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as ListViewModel)?.Refresh();
        }

        class BlockTemplateSelector : DataTemplateSelector
        {
            readonly DataTemplate banner = new DataTemplate(typeof(BannerBlockView));
            readonly DataTemplate cards = new DataTemplate(typeof(CardBlockView));

            /// <summary>
            /// A BannerBlockViewModel gets a banner block view, and every other item, whatever its
            /// type, gets a card block view. The two templates are created once and shared by every
            /// item.
            /// </summary>
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => item is BannerBlockViewModel ? banner : cards;
        }
    }
}
