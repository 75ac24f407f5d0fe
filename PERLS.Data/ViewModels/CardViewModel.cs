/*
 * Wraps a corpus item for cards and list entries, adding a colour by content type, labels and the
 * item's bookmark and more-info state. Opening a card opens the item's URL and reports it viewed.
 * The bookmark state sends the new value to the provider, then updates the shared Item object and
 * notifies its binding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using PERLS.Data.Definition;
using Xamarin.Forms;

namespace PERLS.Data.ViewModels
{
    /// <summary>
    /// An item of the corpus as a card or a list entry.
    /// </summary>
    public class CardViewModel : ItemViewModel
    {
        /// <summary>
        /// Maps an item type to the resource key of its card colour.
        /// </summary>
        static readonly Dictionary<string, string> ColorKeys = new Dictionary<string, string>
        {
            ["course"] = "CourseCardColor",
            ["podcast"] = "PodcastCardColor",
            ["quiz"] = "QuizColor",
            ["tip"] = "TipColor",
            ["flashcard"] = "FlashCardColor",
        };

        public CardViewModel(Item item)
        {
            Item = item;
            BookmarkState = new BookmarkStateViewModel(item);
            MoreInfoStateViewModel = new MoreInfoStateViewModel(item);
        }

        public Item Item { get; }

        public override string Name => Item.Name;

        public override string Description => Item.Description;

        public override string Image => Item.Image;

        public bool IsCourse => Item.Type == "course";

        /// <summary>
        /// Example: type "quiz" looks up "QuizColor"; a null or unmapped type falls back to
        /// "PrimaryColor"; if the resource is missing the result is Color.Default.
        /// </summary>
        public Color AltColor => Application.Current.Resources.TryGetValue(ColorKeys.TryGetValue(Item.Type ?? string.Empty, out var key) ? key : "PrimaryColor", out var color) ? (Color)color : Color.Default;

        public bool IsSelected { get; set; }

        public IList<string> ItemTags => Item.Tags;

        /// <summary>
        /// The localized pattern is filled with the item's lesson count.
        /// </summary>
        public string LessonsLabel => string.Format(Strings.LessonsLabel, Item.Lessons);

        public string ButtonText => Item.Completed ? Strings.ReviewButtonLabel : Strings.StartButtonLabel;

        public bool CompletionState => Item.Completed;

        public BookmarkStateViewModel BookmarkState { get; }

        public MoreInfoStateViewModel MoreInfoStateViewModel { get; }

        public override void Open()
        {
            // The URL is opened before the view is reported, so a URL that cannot be parsed throws
            // and nothing is reported.
            Device.OpenUri(new Uri(Item.Url));
            Provider.MarkViewed(Item);
        }
    }

    public class BookmarkStateViewModel : BaseViewModel
    {
        readonly Item item;

        public BookmarkStateViewModel(Item item)
        {
            this.item = item;
            ToggleCommand = new Command(() =>
            {
                // Sends the opposite of the current state first; if the provider throws, the local
                // state stays as it was.
                Provider.SetBookmark(item, !item.Bookmarked);
                item.Bookmarked = !item.Bookmarked;
                // IsBookmarked is computed from the item, so its change must be raised by hand.
                OnPropertyChanged(nameof(IsBookmarked));
            });
        }

        public bool IsBookmarked => item.Bookmarked;

        public ICommand ToggleCommand { get; }
    }

    public class MoreInfoStateViewModel
    {
        readonly Item item;

        public MoreInfoStateViewModel(Item item) => this.item = item;

        /// <summary>
        /// Both null and empty reasons count as having no recommendation.
        /// </summary>
        public bool HasRecommendation => !string.IsNullOrEmpty(item.Reason);

        public string RecommendationTitle => Strings.RecommendationTitle;

        public string RecommendationReason => item.Reason;

        public bool HasDescription => !string.IsNullOrEmpty(item.Description);

        public string DescriptionTitle => Strings.DescriptionTitle;

        public string DescriptionText => item.Description;

        public string CloseIcon => "close";
    }
}
