/*
 * View models for the account tabs: badges, goals with stats, certificates, notes and groups. The
 * list view models load through the ListViewModel refresh path, wrapping each record from the
 * provider in a view model. Prompts and alerts go through the main page, and learner changes (goal
 * targets, reminders) go to the provider. A goal reports a change back through a callback so the
 * goals list reloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PERLS.Data.Definition;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PERLS.Data.ViewModels
{
    public class BadgesCollectionViewModel : ListViewModel
    {
        /// <summary>
        /// Each refresh asks the provider for badges and wraps each one for display.
        /// </summary>
        public BadgesCollectionViewModel() : base(Strings.TabBadgesLabel, () => Provider.GetBadges().Select(badge => new BadgeViewModel(badge)))
        {
            SelectBadgeCommand = new Command<BadgeViewModel>(badge =>
            {
                // The command may run with no selected badge, so null is ignored.
                if (badge != null)
                {
                    Page.DisplayAlert(badge.Label, badge.Description, Strings.OK);
                }
            });
            // Re-raises a change of Items under the name Badges, so bindings to Badges refresh
            // too.
            PropertyChanged += (sender, args) => OnItemsChanged(args, nameof(Badges));
        }

        public IList<object> Badges => Items;

        public ICommand SelectBadgeCommand { get; }
    }

    public class BadgeViewModel
    {
        readonly Badge badge;

        public BadgeViewModel(Badge badge) => this.badge = badge;

        public string Label => badge.Label;

        public string Description => badge.Description;

        public string ImageUri => badge.ImageUri;

        public string Placeholder => "badge_placeholder";
    }

    public class LearnerStatsViewModel : ListViewModel
    {
        IList<Stat> stats = new List<Stat>();

        /// <summary>
        /// Passes no load function; Load is overridden below.
        /// </summary>
        public LearnerStatsViewModel() : base(Strings.TabGoalsLabel)
        {
            SetGoalReminderCommand = new Command(async () => await SetGoalReminder());
            // The relative path is resolved against the provider's address by URI rules, so it
            // replaces the last path segment unless the address ends in a slash.
            ViewGoalDetailsCommand = new Command(() => Device.OpenUri(new Uri(Provider.Address, "goals")));
            ViewCustomGoalsCommand = new Command(() => Device.OpenUri(new Uri(Provider.Address, "goals/custom")));
            PropertyChanged += (sender, args) => OnItemsChanged(args, nameof(Goals));
            // Loads at construction, so creating this view model calls the provider at once.
            Refresh();
        }

        public IList<object> Goals => Items;

        public IList<Stat> Stats
        {
            get => stats;
            private set => Set(ref stats, value);
        }

        public ICommand SetGoalReminderCommand { get; }

        public ICommand ViewGoalDetailsCommand { get; }

        public ICommand ViewCustomGoalsCommand { get; }

        protected override IEnumerable<object> Load()
        {
            // ToList builds the goal view models before stats are fetched; each gets Refresh as
            // its callback, so changing a goal target reloads both goals and stats.
            var goals = Provider.GetGoals().Select(goal => new GoalViewModel(goal, Refresh)).ToList();
            // Stats are set as a side effect of loading; if GetStats throws, the goals already
            // fetched are dropped by the refresh's error handling.
            Stats = Provider.GetStats();
            return goals;
        }

        async Task SetGoalReminder()
        {
            var answer = await Page.DisplayPromptAsync(Strings.SetAReminderButtonTitle, Strings.ReminderPrompt, Strings.OK, Strings.Cancel);
            // The prompt gives null on cancel, which ends the command with no alert.
            if (answer == null)
            {
                return;
            }

            // Expects hours and minutes, for example "7:30" becomes 7 hours 30 minutes; text in
            // any other form brings the invalid-reminder alert.
            if (TimeSpan.TryParseExact(answer, @"h\:mm", CultureInfo.InvariantCulture, out var time))
            {
                Provider.SetReminder(time);
            }
            else
            {
                await Page.DisplayAlert(Strings.SetAReminderButtonTitle, Strings.ReminderInvalidMessage, Strings.OK);
            }
        }
    }

    public class GoalViewModel : BaseViewModel
    {
        readonly Goal goal;

        public GoalViewModel(Goal goal, Action changed)
        {
            this.goal = goal;
            AdjustGoalCommand = new Command(async () =>
            {
                var answer = await Page.DisplayPromptAsync(Strings.ModifyGoalButtonLabel, goal.Title, Strings.OK, Strings.Cancel, keyboard: Keyboard.Numeric);
                // A cancelled prompt gives null and non-numeric text fails to parse, so neither
                // sends a target; any integer that parses, zero or negative included, is sent.
                if (int.TryParse(answer, out var target))
                {
                    Provider.SetGoalTarget(goal, target);
                    changed();
                }
            });
        }

        public string GoalTitle => goal.Title;

        public int CurrentCount => goal.Current;

        public string GoalString => goal.Target.ToString(CultureInfo.CurrentCulture);

        public string GoalContentType => goal.ContentType;

        /// <summary>
        /// Capped at 1: Current 3 of Target 4 gives 0.75, Current 5 of Target 4 gives 1, and a zero
        /// target with a non-negative count gives 1 rather than dividing by zero.
        /// </summary>
        public double Progress => goal.Current >= goal.Target ? 1 : (double)goal.Current / goal.Target;

        public ICommand AdjustGoalCommand { get; }
    }

    public class CertificateViewModel : ItemViewModel
    {
        readonly Certificate certificate;

        public CertificateViewModel(Certificate certificate)
        {
            this.certificate = certificate;
            // The certified item's name doubles as the view model title.
            Title = certificate.Item;
            DownloadAndShareCertificateCommand = new Command(async () =>
            {
                // The loading flag brackets a synchronous download made before the first await;
                // the share sheet opens only after it returns.
                IsLoading = true;
                var file = Provider.DownloadCertificate(certificate);
                IsLoading = false;
                await Share.RequestAsync(new ShareFileRequest { Title = CertifiedItem, File = new ShareFile(file) });
            });
        }

        public override string Name => CertifiedItem;

        public override string Description => EarnedDate;

        public override string Image => CertificateImage;

        public string CertifiedItem => certificate.Item;

        /// <summary>
        /// Short date pattern of the current culture.
        /// </summary>
        public string EarnedDate => certificate.Earned.ToString("d", CultureInfo.CurrentCulture);

        public string CertificateImage => certificate.Image;

        public ICommand DownloadAndShareCertificateCommand { get; }
    }

    public class NoteViewModel : ItemViewModel
    {
        readonly Note note;

        public NoteViewModel(Note note) => this.note = note;

        public override string Name => note.Text;

        /// <summary>
        /// A note without an item shows no description.
        /// </summary>
        public override string Description => note.Item?.Name;

        /// <summary>
        /// Opens the note's item as a card would, so it also marks that item viewed.
        /// </summary>
        public override void Open() => new CardViewModel(note.Item).Open();
    }

    public class GroupViewModel : ItemViewModel
    {
        readonly Group group;

        public GroupViewModel(Group group) => this.group = group;

        public override string Name => group.Name;

        public override string Image => group.Image;

        /// <summary>
        /// Only groups not yet joined show the join control.
        /// </summary>
        public bool IsJoinable => !group.Joined;

        public string JoinImage => "join";

        /// <summary>
        /// Opens the group's URL outside the app; a URL that is not absolute throws here.
        /// </summary>
        public override void Open() => Device.OpenUri(new Uri(group.Url));
    }
}
