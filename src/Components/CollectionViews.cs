using PERLS.Components.Cards;
using PERLS.Data.ViewModels;
using Xamarin.Forms;

namespace PERLS.Components
{
    /// <summary>
    /// A collection view whose selection is cleared once handled, so the same item can be chosen again.
    /// </summary>
    public class PERLSCollectionView : CollectionView
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            base.OnSelectionChanged(args);
            SelectedItem = null;
        }
    }

    /// <summary>
    /// A row of cards: a course as a course card whose button selects it, any other item as an object card.
    /// </summary>
    public class CardDeck : PERLSCollectionView
    {
        public CardDeck()
        {
            ItemsLayout = LinearItemsLayout.Horizontal;
            SelectionMode = SelectionMode.Single;
            ItemTemplate = new CardTemplateSelector(this);
        }

        class CardTemplateSelector : DataTemplateSelector
        {
            readonly DataTemplate course;
            readonly DataTemplate other;

            public CardTemplateSelector(CardDeck deck)
            {
                course = new DataTemplate(() =>
                {
                    var card = new CourseCard();
                    card.SetBinding(CourseCard.SelectItemCommandProperty, new Binding(nameof(SelectionChangedCommand), source: deck));
                    return card;
                });
                other = new DataTemplate(() =>
                {
                    var card = new ObjectCard();
                    card.Tapped += (sender, args) => deck.SelectedItem = card.BindingContext;
                    return card;
                });
            }

            protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => (item as CardViewModel)?.IsCourse == true ? course : other;
        }
    }
}
