/*
 * Checks the single rules and failure paths behind the jobs. The OAuth strategy and GoalViewModel
 * tests build their objects directly. The other tests go through a Session as the job tests do,
 * changing its seed data or deleting its DataFile so that the next read fails the way an
 * unreachable server would. Together they cover redirect handling, feature flags, popup sizing,
 * scrolling by orientation, bookmark toggling, goal progress, rejected answers and search
 * filtering.
 */
using System;
using System.IO;
using System.Linq;
using Float.Core.Net;
using Newtonsoft.Json.Linq;
using PERLS.Data.Definition;
using PERLS.Data.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void TheStrategyCancelsOnlyTheRedirectAndHandsOnOnlyACode()
        {
            // The third argument is the redirect address; only navigations to it are acted on
            // below.
            var strategy = new OAuth2StrategyAuthCode(new Uri("http://localhost:8080/oauth/authorize"), "app", "app://auth");
            string code = null;
            strategy.AuthorizationCodeReceived += (sender, received) => code = received;
            // Runs one navigation to the given URL through the strategy and returns the event
            // arguments, so each assertion can read whether it was cancelled.
            WebNavigatingEventArgs Navigate(string url)
            {
                var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url);
                strategy.CheckForAuthorizationCode(null, args);
                return args;
            }

            // A code on any page other than the redirect address is neither cancelled nor handed
            // on.
            Assert.False(Navigate("http://localhost:8080/login?code=1").Cancel);
            Assert.Null(code);
            // The redirect address is cancelled even when it carries an error instead of a code,
            // but no code is raised.
            Assert.True(Navigate("app://auth?error=denied").Cancel);
            Assert.Null(code);
            // The code is URL-decoded (a%2Fb becomes a/b), and the other query parameters such as
            // state are ignored.
            Assert.True(Navigate("app://auth?state=s&code=a%2Fb").Cancel);
            Assert.Equal("a/b", code);
        }

        [Fact]
        public void FeatureFlagsShowAndHideTabs()
        {
            // An empty flags object turns every flag off: the Media tab goes away and Account
            // keeps only its Bookmarks and History sections.
            using (var off = new Session(data => data["flags"] = new JObject()))
            {
                Assert.Contains("Tabs: Home Search Groups [Account]", off.Run("tab me/bookmarks"));
                Assert.Contains("Sections: [Bookmarks] History\n", off.Run("tab me/bookmarks"));
            }

            using var enhanced = new Session(data => data["flags"]["new_dashboard"] = true);
            var home = enhanced.Run("tab dashboard");
            Assert.Contains("New courses are out this week", home);
            Assert.DoesNotContain("Sections:", home);
        }

        [Fact]
        public void MoreInfoPopupKeepsItsScrollHeightWithinBounds()
        {
            using var session = new Session();
            // Opens the info popup and then sets the screen to 400 by 800, so the scroll height is
            // computed for that size.
            session.Run("tap info_alt", "size 400 800");
            var scroll = PopupNavigation.Instance.PopupStack.Single().FindByName<ScrollView>("scrollView");
            // At a screen height of 800 the scroll view asks for 200, and after the resize to 150
            // it must drop to 50.
            Assert.Equal(200, scroll.HeightRequest);
            session.Run("size 400 150");
            Assert.Equal(50, scroll.HeightRequest);
            // Tapping outside the popup closes it, because closing on a background click is on by
            // default.
            Assert.DoesNotContain("-- popup", session.Run("outside"));
        }

        [Fact]
        public void ObjectCardsScrollOnlyInLandscape()
        {
            using var session = new Session();
            session.Run("tab dashboard/new");
            // When the screen is wider than tall the card scrolls vertically, and in portrait it
            // does not scroll at all.
            Assert.Contains("* (scroll Vertical 800x", session.Run("size 800 400"));
            Assert.Contains("* (scroll Neither 400x", session.Run("size 400 800"));
        }

        [Fact]
        public void BookmarksFollowTheToggle()
        {
            using var session = new Session();
            // Tapping the first card's bookmark fills the icon and stores the bookmark, which the
            // bookmarks list then shows.
            Assert.Contains("(bookmark_filled)", session.Run("tap bookmark"));
            Assert.Contains("Leadership Basics", session.Run("tab me/bookmarks"));
            session.Run("tab dashboard/recommendations");
            var cleared = session.Run("tap bookmark_filled");
            Assert.Contains("(bookmark)", cleared);
            Assert.DoesNotContain("(bookmark_filled)", cleared);
            Assert.DoesNotContain("Leadership Basics", session.Run("tab me/bookmarks"));
        }

        [Fact]
        public void GoalProgressIsTheShareDoneUpToOne()
        {
            // Progress is Current divided by Target with a ceiling of 1: 3/5 gives 0.6, 4/4 gives
            // 1, and 9/4 is also 1 rather than 2.25.
            Assert.Equal(0.6, new GoalViewModel(new Goal { Current = 3, Target = 5 }, null).Progress);
            Assert.Equal(1, new GoalViewModel(new Goal { Current = 4, Target = 4 }, null).Progress);
            Assert.Equal(1, new GoalViewModel(new Goal { Current = 9, Target = 4 }, null).Progress);
        }

        [Fact]
        public void GoalAnswersThatAreNoNumberOrTimeChangeNothing()
        {
            using var session = new Session();
            // Sends an empty answer and then "many" to the Modify prompt; neither is a number, so
            // the target stays at its seeded 5.
            session.Run("tab me/stats", "tap Modify", "", "tap Modify", "many");
            Assert.Equal(5, (int)session.Data["goals"][0]["target"]);
            session.Run("tap Set a reminder");
            // 25:00 is no time of day, so an error dialog is shown and no reminder is stored.
            Assert.Contains("?? Set a reminder: That is not a time of day. [OK]", session.Run("25:00"));
            Assert.Null(session.Data["reminder"]);
        }

        [Fact]
        public void GoalsWithoutDataShowTheEmptyViewAndTryAgain()
        {
            using var session = new Session(data => data["goals"] = new JArray());
            var empty = session.Run("tab me/stats");
            Assert.Contains("Nothing here yet\nThere is nothing to show here.\n[Try Again]", empty);
            // Deleting the data file makes the next read fail, so Try Again must swap the empty
            // view for the offline view.
            File.Delete(session.DataFile);
            Assert.Contains("You are offline\nThe server could not be reached.\n[Try Again]", session.Run("tap Try Again"));
        }

        [Fact]
        public void BadgesStayWhenTheServerFailsAndShowTheEmptyViewWithoutData()
        {
            using (var session = new Session())
            {
                // The badges are loaded once before the file is deleted; coming back then shows
                // the offline warning above the badges already loaded.
                session.Run("tab me/badges", "tab me/notes");
                File.Delete(session.DataFile);
                var offline = session.Run("tab me/badges");
                Assert.Contains("You are offline\nThe server could not be reached: these may be out of date. Tap to try again.\n* (http", offline);
                Assert.Contains("Navigator", offline);
            }

            using var empty = new Session(data => data["badges"] = new JArray());
            Assert.Contains("(empty)\nNothing here yet", empty.Run("tab me/badges"));
        }

        [Fact]
        public void SearchableListsFilterByName()
        {
            // Bookmarks every item in the seed data, so the bookmarks list holds all seven and the
            // filter has something to narrow.
            using var session = new Session(data => data["items"].ToList().ForEach(item => item["bookmarked"] = true));
            session.Run("tab me/bookmarks");
            // The filter ignores case, so KNOT finds the Knot Tying Tip and nothing else.
            var knots = session.Run("type KNOT");
            Assert.Contains("* Knot Tying Tip", knots);
            Assert.Single(knots.Split('\n'), line => line.StartsWith("* "));
            Assert.Contains("Nothing here yet", session.Run("type welding"));
            // An empty filter brings back all seven items.
            Assert.Equal(7, session.Run("type ").Split('\n').Count(line => line.StartsWith("* ")));
        }

        [Fact]
        public void ABlankSuggestionIsNotSent()
        {
            using var session = new Session();
            session.Run("tab search", "type welding", "tap Make a suggestion", " ");
            // Null means no suggestion was stored for the whitespace-only text.
            Assert.Null(session.Data["suggestions"]);
        }
    }
}
