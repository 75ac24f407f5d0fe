/*
 * Builds the insights page in code as a scrolling stack of headings, pill buttons and two wrapping
 * flex layouts, all bound by name to LearnerStatsViewModel properties. Resources are looked up on
 * the page first, then on the application.
 */
using Float.Core.L10n;
using PERLS.Components;
using PERLS.Data.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PERLS.Pages
{
    public partial class InsightsPage : BasePage
    {
        void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var scrollView = new ScrollView
            {
                Padding = Device.RuntimePlatform == Device.Android ? (Thickness)GetResource("SpaceTop") : default(Thickness),
            };

            var stack = new StackLayout
            {
                Spacing = (double)GetResource("Spacing"),
            };

            stack.Children.Add(new Label
            {
                Margin = (Thickness)GetResource("SpaceLeftAndRight"),
                Style = (Style)GetResource("TitleStyle"),
                Text = Translate("GoalsHeadingLabel"),
            });

            var reminderButton = new Button
            {
                Margin = new Thickness((double)GetResource("Space")),
            };
            reminderButton.SetBinding(Button.CommandProperty, nameof(LearnerStatsViewModel.SetGoalReminderCommand));
            reminderButton.ImageSource = "alarm";
            reminderButton.Style = (Style)GetResource("PillButtonStyle");
            reminderButton.Text = Translate("SetAReminderButtonTitle");
            stack.Children.Add(reminderButton);

            var goalsLayout = new FlexLayout();
            goalsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(LearnerStatsViewModel.Goals));
            goalsLayout.Wrap = FlexWrap.Wrap;

            var goalsEmptyView = new Grid();
            FlexLayout.SetBasis(goalsEmptyView, new FlexBasis(1, true));

            var goalsEmptyMessage = new CenteredImageTitleDetailView();
            goalsEmptyMessage.SetBinding(CenteredImageTitleDetailView.TitleProperty, nameof(LearnerStatsViewModel.EmptyMessageTitle));
            goalsEmptyMessage.ButtonTitle = Translate("TryAgainTitleCaseLabel");
            goalsEmptyMessage.SetBinding(CenteredImageTitleDetailView.CommandProperty, nameof(LearnerStatsViewModel.RefreshCommand));
            goalsEmptyMessage.SetBinding(CenteredImageTitleDetailView.DetailProperty, nameof(LearnerStatsViewModel.EmptyLabel));
            goalsEmptyMessage.SetBinding(CenteredImageTitleDetailView.ImageProperty, nameof(LearnerStatsViewModel.EmptyImageName));
            goalsEmptyMessage.SetValue(CenteredImageTitleDetailView.ShowButtonProperty, true);
            goalsEmptyView.Children.Add(goalsEmptyMessage);

            goalsEmptyView.Children.Add(new BoxView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 250,
            });

            BindableLayout.SetEmptyView(goalsLayout, goalsEmptyView);
            BindableLayout.SetItemTemplate(goalsLayout, new DataTemplate(CreateGoalView));
            stack.Children.Add(goalsLayout);

            var goalDetailsButton = new Button
            {
                Margin = new Thickness((double)GetResource("Space")),
            };
            goalDetailsButton.SetBinding(Button.CommandProperty, nameof(LearnerStatsViewModel.ViewGoalDetailsCommand));
            goalDetailsButton.ImageSource = "insights";
            goalDetailsButton.Style = (Style)GetResource("PillButtonStyle");
            goalDetailsButton.Text = Translate("GoalDetailsButtonTitle");
            stack.Children.Add(goalDetailsButton);

            stack.Children.Add(new Label
            {
                Margin = (Thickness)GetResource("SpaceLeftAndRight"),
                Style = (Style)GetResource("TitleStyle"),
                Text = Translate("CustomGoalsOverviewLabel"),
            });

            var customGoalsButton = new Button
            {
                Margin = new Thickness((double)GetResource("Space")),
            };
            customGoalsButton.SetBinding(Button.CommandProperty, nameof(LearnerStatsViewModel.ViewCustomGoalsCommand));
            customGoalsButton.ImageSource = "custom_goals";
            customGoalsButton.Style = (Style)GetResource("PillButtonStyle");
            customGoalsButton.Text = Translate("CustomGoalsButtonTitle");
            stack.Children.Add(customGoalsButton);

            stack.Children.Add(new Label
            {
                Margin = (Thickness)GetResource("SpaceLeftAndRight"),
                Style = (Style)GetResource("TitleStyle"),
                Text = Translate("YourActivityOverviewLabel"),
            });

            var statsLayout = new FlexLayout
            {
                AlignContent = FlexAlignContent.Stretch,
            };
            statsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(LearnerStatsViewModel.Stats));
            statsLayout.Wrap = FlexWrap.Wrap;

            var statsEmptyView = new CenteredImageTitleDetailView();
            FlexLayout.SetBasis(statsEmptyView, new FlexBasis(1, true));
            statsEmptyView.SetBinding(CenteredImageTitleDetailView.ImageProperty, nameof(LearnerStatsViewModel.EmptyImageName));

            BindableLayout.SetEmptyView(statsLayout, statsEmptyView);
            BindableLayout.SetItemTemplate(statsLayout, new DataTemplate(CreateStatView));
            stack.Children.Add(statsLayout);

            stack.Children.Add(new BoxView
            {
                HeightRequest = (double)GetResource("Spacing"),
            });

            scrollView.Content = stack;
            Content = scrollView;
        }

        object GetResource(string key)
        {
            // A page-level entry wins over the application's entry, and a key missing from both
            // makes the indexer throw.
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        static object CreateGoalView() => new GoalCardTemplate().LoadDataTemplate();

        static object CreateStatView()
        {
            var count = new Label { FontAttributes = FontAttributes.Bold, FontSize = 32 };
            count.SetBinding(Label.TextProperty, "Count");
            var label = new Label();
            label.SetDynamicResource(StyleProperty, "CaptionStyle");
            label.SetBinding(Label.TextProperty, "Label");
            var stat = new StackLayout { Padding = (double)Application.Current.Resources["Space"], Children = { count, label } };
            // The 0.5 relative basis gives each stat half the row, so the wrapping layout shows
            // two stats per row.
            FlexLayout.SetBasis(stat, new FlexBasis(0.5f, true));
            return stat;
        }

        static string Translate(string key)
        {
            // Views built in code have no XAML service provider, so null is passed.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
