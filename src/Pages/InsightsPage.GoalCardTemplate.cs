/*
 * Builds in code the view tree for one learner-goal card and returns it as the root of a data
 * template. LoadDataTemplate nests a grid, a rounded and shadowed frame, and a vertical stack
 * holding a bound title, a wrapping row with the count summary and an adjust button, and a
 * progress strip that takes on a completed look. Every changing value comes from a binding against
 * the card's binding context, so the tree is built once and filled when that context is set.
 * Static helpers read styles, spacing and translated text from application-wide resources, so
 * those resources must exist before a card is built.
 */
using System;
using System.Linq;
using FFImageLoading.Svg.Forms;
using Float.Core.L10n;
using PERLS.Data.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using AndroidSpecific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using IOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace PERLS.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsightsPage : BasePage {
        /// <summary>
        /// InitializeComponent loads the page's compiled XAML; it must run before the page's named
        /// elements are used.
        /// </summary>
        public InsightsPage() { InitializeComponent(); }

        /// <summary>
        /// Builds the card shown for a single learner goal.
        /// </summary>
        private sealed class GoalCardTemplate {
            /// <summary>
            /// Each call builds a fresh tree, so no view is shared between cards.
            /// </summary>
            internal object LoadDataTemplate() {
                var grid = new Grid {
                    Margin = new Thickness(0),
                    Padding = ThicknessResource("Space"),
                };

                // FlexLayout.Basis only matters if the grid sits in a FlexLayout. At window widths
                // of 1000 or more each card asks for half the row, which allows two cards side by
                // side. Below that it takes the full row.
                var wideState = new VisualState { Name = "Wide" };
                wideState.StateTriggers.Add(new AdaptiveTrigger { MinWindowWidth = 1000 });
                wideState.Setters.Add(new Setter { Property = FlexLayout.BasisProperty, Value = new FlexBasis(0.5f, true) });
                var normalState = new VisualState { Name = "Normal" };
                // A minimum width of 0 lets Normal apply whenever the Wide trigger does not.
                normalState.StateTriggers.Add(new AdaptiveTrigger { MinWindowWidth = 0 });
                normalState.Setters.Add(new Setter { Property = FlexLayout.BasisProperty, Value = new FlexBasis(1f, true) });
                var stateGroup = new VisualStateGroup();
                stateGroup.States.Add(wideState);
                stateGroup.States.Add(normalState);
                // The states are attached to the grid, because the grid is the element whose flex
                // basis they set.
                VisualStateManager.GetVisualStateGroups(grid).Add(stateGroup);

                var frame = new Frame { Padding = new Thickness(0) };
                // Android elevation and the iOS shadow settings supply the card's shadow on each
                // platform.
                frame.SetValue(AndroidSpecific.VisualElement.ElevationProperty, 5f);
                frame.SetValue(IOSSpecific.VisualElement.IsShadowEnabledProperty, true);
                frame.SetValue(IOSSpecific.VisualElement.ShadowColorProperty, new Color(0, 0, 0, 0.8));
                frame.SetValue(IOSSpecific.VisualElement.ShadowOffsetProperty, new Size(0, 2));
                frame.SetValue(IOSSpecific.VisualElement.ShadowRadiusProperty, 3d);
                // A dynamic resource follows later changes to BackgroundColor, for example on a
                // theme switch.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "BackgroundColor");
                frame.CornerRadius = 10;
                frame.HasShadow = false;
                // Clipping trims the children to the 10-unit rounded corners, so the progress
                // strip at the bottom keeps the card's shape.
                frame.IsClippedToBounds = true;

                var content = new StackLayout {
                    Padding = ThicknessResource("SpaceTop"),
                    Spacing = DoubleResource("Space"),
                };

                var titleLabel = new Label {
                    Margin = ThicknessResource("SpaceLeftAndRight"),
                    FontAttributes = FontAttributes.Bold,
                    Style = (Style)Resource("BodyStyle"),
                };
                titleLabel.SetBinding(Label.TextProperty, "GoalTitle");
                content.Children.Add(titleLabel);

                // The summary grows into the free space while the button neither grows nor
                // shrinks. On a narrow card the button wraps onto its own line. End alignment
                // lines up the bottoms of both.
                var goalLayout = new FlexLayout {
                    Margin = ThicknessResource("SpaceLeftAndRight"),
                    AlignItems = FlexAlignItems.End,
                    Wrap = FlexWrap.Wrap,
                };

                var summaryStack = new StackLayout { Spacing = 0 };
                FlexLayout.SetGrow(summaryStack, 1);

                var totalCaption = new Label {
                    Style = (Style)Resource("CaptionStyle"),
                    Text = Translate("GoalTotalLabel"),
                };
                summaryStack.Children.Add(totalCaption);

                var countStack = new StackLayout { Orientation = StackOrientation.Horizontal };

                // The negative top and bottom margins tighten the tall line box of the 48-point
                // digits so they sit close to the caption above.
                var currentCountLabel = new Label {
                    Margin = new Thickness(0, -7, 0, -5),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 48,
                    Style = (Style)Resource("TextStyle"),
                    VerticalTextAlignment = TextAlignment.End,
                };
                currentCountLabel.SetBinding(Label.TextProperty, "CurrentCount");
                countStack.Children.Add(currentCountLabel);

                // The digits and the slash share the same style, so a CurrentCount of 3 and a
                // GoalString of 5 read as a large "3/" followed by a smaller "5" and then the
                // content type.
                var separatorLabel = new Label {
                    Margin = new Thickness(0, -7, 0, -5),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 48,
                    Style = (Style)Resource("TextStyle"),
                    Text = "/",
                    VerticalTextAlignment = TextAlignment.End,
                };
                countStack.Children.Add(separatorLabel);

                var goalLabel = new Label {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 32,
                    Style = (Style)Resource("TextStyle"),
                    VerticalTextAlignment = TextAlignment.End,
                };
                goalLabel.SetBinding(Label.TextProperty, "GoalString");
                countStack.Children.Add(goalLabel);

                var contentTypeLabel = new Label {
                    Margin = new Thickness(0, 0, 0, 5),
                    Style = (Style)Resource("CaptionStyle"),
                    VerticalTextAlignment = TextAlignment.End,
                };
                contentTypeLabel.SetBinding(Label.TextProperty, "GoalContentType");
                countStack.Children.Add(contentTypeLabel);

                summaryStack.Children.Add(countStack);
                goalLayout.Children.Add(summaryStack);

                var adjustButton = new Button { Margin = new Thickness(0, 0, 0, 5) };
                adjustButton.SetBinding(Button.CommandProperty, "AdjustGoalCommand");
                // Binding to "." passes the card's whole binding context to AdjustGoalCommand as
                // its parameter.
                adjustButton.SetBinding(Button.CommandParameterProperty, ".");
                FlexLayout.SetAlignSelf(adjustButton, FlexAlignSelf.End);
                FlexLayout.SetGrow(adjustButton, 0);
                FlexLayout.SetShrink(adjustButton, 0);
                adjustButton.Style = (Style)Resource("SmallButtonStyle");
                adjustButton.Text = Translate("ModifyGoalButtonLabel");
                goalLayout.Children.Add(adjustButton);

                content.Children.Add(goalLayout);

                var progressLayout = new AbsoluteLayout {
                    HeightRequest = 25,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.End,
                };

                // With all layout flags set, the bounds are fractions of the strip. A width of
                // 1.02 makes the bar 102% as wide as the strip, and the -2 left margin shifts it
                // so both ends reach past the clipped edges.
                var progressBar = new ProgressBar { Margin = new Thickness(-2, 0, 0, 0) };
                AbsoluteLayout.SetLayoutBounds(progressBar, new Rectangle(0, 0, 1.02, 1));
                AbsoluteLayout.SetLayoutFlags(progressBar, AbsoluteLayoutFlags.All);
                // On iOS the anchor is set to the top, so the vertical scale below grows the bar
                // downward from its top edge.
                if (Device.RuntimePlatform == Device.iOS) {
                    progressBar.AnchorY = 0;
                }

                progressBar.HeightRequest = 25;
                progressBar.SetBinding(ProgressBar.ProgressProperty, "Progress");
                progressBar.SetDynamicResource(ProgressBar.ProgressColorProperty, "SecondaryColor");
                // ScaleY stretches the thin native bar 25 times taller to fill the 25-high strip;
                // the strip's clipping cuts off any overflow.
                progressBar.ScaleY = 25;

                // While the bound Progress matches 1, meaning the goal is met, the fill uses
                // SuccessColor. When it no longer matches, the trigger reverts the color to
                // SecondaryColor.
                var completedColorTrigger = new DataTrigger(typeof(ProgressBar)) {
                    Binding = new Binding("Progress"),
                    Value = "1",
                };
                completedColorTrigger.Setters.Add(new Setter {
                    Property = ProgressBar.ProgressColorProperty,
                    Value = new DynamicResource("SuccessColor"),
                });
                progressBar.Triggers.Add(completedColorTrigger);
                progressLayout.Children.Add(progressBar);

                // The completed overlay is hidden by default. The same Progress condition shows
                // it, and it covers the whole strip on top of the bar.
                var completedStack = new StackLayout {
                    Margin = ThicknessResource("SpaceLeftAndRight"),
                    IsVisible = false,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                };
                AbsoluteLayout.SetLayoutBounds(completedStack, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(completedStack, AbsoluteLayoutFlags.All);

                var completedVisibleTrigger = new DataTrigger(typeof(StackLayout)) {
                    Binding = new Binding("Progress"),
                    Value = "1",
                };
                completedVisibleTrigger.Setters.Add(new Setter {
                    Property = VisualElement.IsVisibleProperty,
                    Value = true,
                });
                completedStack.Triggers.Add(completedVisibleTrigger);

                // White bold text is drawn over the filled bar and pushed to the right by
                // FillAndExpand with end alignment.
                var completedLabel = new Label {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = Translate("GoalSatisfiedStatusLabel"),
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                completedStack.Children.Add(completedLabel);

                // The icon is an embedded SVG, loaded by converting a resource URI string through
                // the library's image source converter.
                var completedIcon = new SvgCachedImage {
                    HeightRequest = 20,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://PERLS.Data.Resources.lo_complete.svg?Assembly=PERLS.Data"),
                    WidthRequest = 20,
                };
                completedStack.Children.Add(completedIcon);

                progressLayout.Children.Add(completedStack);
                content.Children.Add(progressLayout);

                frame.Content = content;
                grid.Children.Add(frame);
                return grid;
            }

            /// <summary>
            /// Only the application-level dictionary is searched, never page or element resources.
            /// </summary>
            static object Resource(string key) {
                return Application.Current.Resources[key];
            }

            static Thickness ThicknessResource(string key) {
                var value = Resource(key);
                // A resource may hold either a Thickness or a plain number. A number such as 16
                // becomes a uniform Thickness of 16 on all four sides.
                return value is Thickness thickness ? thickness : new Thickness(Convert.ToDouble(value));
            }

            static double DoubleResource(string key) {
                // The boxed resource value is converted to double, so both integer and
                // floating-point entries work as spacing.
                return Convert.ToDouble(Resource(key));
            }

            static string Translate(string key) {
                // ProvideValue is called with no service provider and returns the localized text
                // for the key, used once as fixed text rather than through a binding.
                return (string)new TranslateExtension { Text = key }.ProvideValue(null);
            }
        }
    }
}
