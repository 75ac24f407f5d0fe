/*
 * View models for the signed-in shell and its tabs: dashboard, media, search, groups and account.
 * Each tab is a ListViewModel whose load function asks the provider for one list and wraps its
 * records. Creating the shell builds every tab at once. Search reloads with the entered query.
 * Login tracks loading while the web view navigates toward the redirect URI.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Float.Core.Net;
using PERLS.Data.ViewModels.Blocks;
using Xamarin.Forms;

namespace PERLS.Data.ViewModels
{
    public class CorpusShellViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializers run when the shell is constructed, so every tab and nested list is created
        /// then.
        /// </summary>
        public DashboardViewModel Dashboard { get; } = new DashboardViewModel();

        public ListViewModel Podcasts { get; } = Cards(Strings.TabMediaLabel, "podcasts");

        public SearchViewModel Search { get; } = new SearchViewModel();

        public ListViewModel Groups { get; } = new ListViewModel(Strings.GroupsTitle, () => Provider.GetGroups().Select(group => new GroupViewModel(group)));

        public AccountViewModel Account { get; } = new AccountViewModel();

        /// <summary>
        /// Builds a card list for one named provider list.
        /// </summary>
        internal static ListViewModel Cards(string title, string list) =>
            new ListViewModel(title, () => Provider.GetItems(list).Select(item => new CardViewModel(item)));
    }

    /// <summary>
    /// The dashboard's blocks, and its decks for the dashboard without blocks.
    /// </summary>
    public class DashboardViewModel : ListViewModel
    {
        /// <summary>
        /// A block of type "banner" becomes a banner; every other type, null included, becomes a
        /// card row; the cast gives both branches a common type.
        /// </summary>
        public DashboardViewModel() : base(Strings.TabHomeLabel, () => Provider.GetBlocks().Select(block => block.Type == "banner"
            ? (object)new BannerBlockViewModel(block)
            : new CardBlockViewModel(block)))
        {
        }

        /// <summary>
        /// These decks are separate lists; refreshing the dashboard does not reload them.
        /// </summary>
        public ListViewModel Recommendations { get; } = CorpusShellViewModel.Cards(Strings.RecommendationsTitle, "recommendations");

        public ListViewModel New { get; } = CorpusShellViewModel.Cards(Strings.NewTitle, "new");

        public ListViewModel Trending { get; } = CorpusShellViewModel.Cards(Strings.TrendingTitle, "trending");

        public ListViewModel Following { get; } = CorpusShellViewModel.Cards(Strings.FollowingTitle, "following");
    }

    public class AccountViewModel : BaseViewModel
    {
        /// <summary>
        /// LearnerStatsViewModel refreshes in its constructor, so creating the account tab fetches
        /// goals and stats.
        /// </summary>
        public LearnerStatsViewModel Goals { get; } = new LearnerStatsViewModel();

        public ListViewModel Bookmarks { get; } = CorpusShellViewModel.Cards(Strings.TabBookmarksLabel, "bookmarks");

        public BadgesCollectionViewModel Badges { get; } = new BadgesCollectionViewModel();

        public ListViewModel Certificates { get; } = new ListViewModel(Strings.TabCertificatesLabel, () => Provider.GetCertificates().Select(certificate => new CertificateViewModel(certificate)));

        public ListViewModel History { get; } = CorpusShellViewModel.Cards(Strings.TabHistoryLabel, "history");

        public ListViewModel Notes { get; } = new ListViewModel(Strings.TabNotesLabel, () => Provider.GetNotes().Select(note => new NoteViewModel(note)));
    }

    public class SearchViewModel : ListViewModel
    {
        string query;

        /// <summary>
        /// Passes no load function; Load below searches with the stored query.
        /// </summary>
        public SearchViewModel() : base(Strings.SearchTitle)
        {
            SearchCommand = new Command<string>(text =>
            {
                // The query must be stored before Refresh, because Load reads it.
                query = text;
                Refresh();
                // IsEmpty and ShowsFeedbackButton depend on the query and on Items, so they are
                // raised after the refresh.
                OnPropertyChanged(nameof(IsEmpty));
                OnPropertyChanged(nameof(ShowsFeedbackButton));
            });
            HandleMakeSuggestion = new Command(async () =>
            {
                var suggestion = await Page.DisplayPromptAsync(Strings.MakeASuggestionButtonLabel, Strings.SuggestionPrompt, Strings.OK, Strings.Cancel);
                // Cancel gives null and whitespace-only text is skipped, so neither is sent.
                if (!string.IsNullOrWhiteSpace(suggestion))
                {
                    Provider.Suggest(suggestion);
                }
            });
        }

        public ICommand SearchCommand { get; }

        public ICommand HandleMakeSuggestion { get; }

        /// <summary>
        /// Before the first search the query is null, so the empty state stays hidden.
        /// </summary>
        public bool IsEmpty => query != null && Items.Count == 0;

        public bool ShowsFeedbackButton => query != null;

        protected override IEnumerable<object> Load() => Provider.Search(query).Select(item => new CardViewModel(item));
    }

    public class LoginViewModel : BaseViewModel
    {
        public LoginViewModel(OAuth2StrategyAuthCode strategy)
        {
            Title = Strings.SignInTitle;
            LoginUri = strategy.AuthorizationUri.ToString();
            // Loading is true only while the web view is navigating to a URL that does not start
            // with the redirect URI (compared case-insensitively); any other navigation event sets
            // it false.
            LoadingEvent = new Command<WebNavigationEventArgs>(args =>
                IsLoading = args is WebNavigatingEventArgs navigating && !navigating.Url.StartsWith(strategy.RedirectUri, System.StringComparison.OrdinalIgnoreCase));
        }

        public string LoginUri { get; }

        public ICommand LoadingEvent { get; }
    }
}
