/*
 * Drives the app end to end through a Session: each test creates one, sometimes starting signed
 * out or editing its seed data first. It sends text commands (go, tab, tap, type, size, paint, a
 * plain answer or an empty string) through Run. It then checks the screen text that comes back,
 * the OPEN and SHARE lines that taps print, and the stored values read back through Data.
 */
using System;
using System.IO;
using System.Linq;
using SkiaSharp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job, run from the start the way a user runs it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void SignInShowsLoadingAndHandsTheCodeOnToTheShell()
        {
            // Starts signed out, so the test has to reach the tab bar through the login page and
            // the auth callback below.
            using var session = new Session(signIn: false);
            Assert.Contains("Loading…", session.Run("go http://localhost:8080/login"));
            // The "loaded" command finishes the page load, and the loading text must then
            // disappear.
            Assert.DoesNotContain("Loading…", session.Run("loaded"));
            // A callback without a code leaves the user on the sign-in screen with its Cancel
            // button, and the loading text must not come back.
            var withoutCode = session.Run("go perls://auth");
            Assert.Contains("== Sign in [Cancel]", withoutCode);
            Assert.DoesNotContain("Loading…", withoutCode);
            // Only a callback that carries a code gets past sign-in, and the tab bar then appears
            // with Home selected.
            Assert.Contains("Tabs: [Home] Media Search Groups Account", session.Run("go perls://auth?code=abc"));
        }

        [Fact]
        public void EveryTabAndSectionOpensItsPage()
        {
            using var session = new Session();
            Assert.Contains("Sections: [Recommendations] New Trending Following", session.Run("tab dashboard/recommendations"));
            // The Following section lists a followed topic together with its item count.
            Assert.Contains("Navigation | 12 items", session.Run("tab dashboard/following"));
            Assert.Contains("Field Notes Podcast", session.Run("tab podcasts"));
            Assert.Contains("Sections: Goals Bookmarks [Badges] Certificates History Notes", session.Run("tab me/badges"));
            Assert.Contains("Practise the recovery position | First Aid", session.Run("tab me/notes"));
        }

        [Fact]
        public void CardDecksOpenBookmarkExplainAndPaintTheirCards()
        {
            using var session = new Session();
            Assert.Contains("OPEN http://localhost:8080/node/c1", session.Run("tap Start"));
            // The same card is tapped twice to check that a second tap opens it again instead of
            // being swallowed.
            Assert.Contains("OPEN http://localhost:8080/node/q1", session.Run("tap Map Reading"));
            Assert.Contains("OPEN http://localhost:8080/node/q1", session.Run("tap Map Reading"));
            // The info button opens a popup with the card's explanation, and close must take it
            // off the screen.
            Assert.Contains("Your team asked for it.", session.Run("tap info_alt"));
            Assert.DoesNotContain("-- popup", session.Run("tap close"));
            // The quiz tapped above now appears in history, because opening an item records that
            // it was viewed.
            Assert.Contains("Map Reading Quiz", session.Run("tab me/history"));

            var file = Path.GetTempFileName();
            // Sizes the screen to 400 by 800 before painting the current screen into the file, so
            // the decoded bitmap has known edges to sample.
            session.Run("tab dashboard/recommendations", "size 400 800", $"paint {file}");
            using var card = SKBitmap.Decode(file);
            // WithAlpha(255) drops the pixel's own alpha, so only the colour is compared with
            // black; the bottom pixel is compared exactly, and the parsed colour has full alpha.
            Assert.Equal(SKColors.Black, card.GetPixel(0, 0).WithAlpha(255));
            Assert.Equal(SKColor.Parse("#18A950"), card.GetPixel(0, card.Height - 1));
        }

        [Fact]
        public void EnhancedDashboardOpensItsBannerAndCards()
        {
            // Turns on the new_dashboard flag in the seed data, which replaces the sectioned home
            // page with the banner and cards.
            using var session = new Session(data => data["flags"]["new_dashboard"] = true);
            Assert.Contains("OPEN http://localhost:8080/new", session.Run("tap New courses"));
            Assert.Contains("OPEN http://localhost:8080/node/q1", session.Run("tap Map Reading"));
            Assert.Contains("OPEN http://localhost:8080/node/q1", session.Run("tap Map Reading"));
            Assert.Contains("Map Reading Quiz", session.Run("tab me/history"));
        }

        [Fact]
        public void GoalsShowProgressAndTakeANewTarget()
        {
            using var session = new Session();
            var goals = session.Run("tab me/stats");
            // The first goal is 3 of 5 done, which gives progress 0.6; the second is complete, so
            // it shows progress 1 in another colour with the Completed label.
            Assert.Contains("(progress 0.6 #FF18A950)", goals);
            Assert.Contains("(progress 1 #FF2CAD90)\nCompleted\n(resource)", goals);
            Assert.Contains("Lessons completed", goals);
            Assert.Contains("?? Modify: Weekly lessons", session.Run("tap Modify"));
            // Answering 6 to the Modify prompt redraws the goal as 3 / 6 and writes the new target
            // into the first goal in the data file.
            Assert.Contains("3\n/\n6\nlessons", session.Run("6"));
            Assert.Equal(6, (int)session.Data["goals"][0]["target"]);
            // The reminder is stored as a time span, so 7:30 is read back from the data as
            // 07:30:00.
            session.Run("tap Set a reminder", "7:30");
            Assert.Equal("07:30:00", (string)session.Data["reminder"]);
            Assert.Contains("OPEN http://localhost:8080/goals/custom", session.Run("tap Create a custom goal"));
        }

        [Fact]
        public void BadgesShowTheirDescription()
        {
            using var session = new Session();
            Assert.Contains("* (http://localhost:8080/badges/first.png) | First Steps", session.Run("tab me/badges"));
            Assert.Contains("?? Navigator: Passed the map reading quiz. [OK]", session.Run("tap Navigator"));
            // Dismisses the dialog and leaves the badges page, so the second tap checks that a
            // reloaded page still opens the badge description.
            session.Run("OK", "tab me/notes", "tab me/badges");
            Assert.Contains("?? Navigator: Passed the map reading quiz. [OK]", session.Run("tap Navigator"));
        }

        [Fact]
        public void CertificatesOpenAndShare()
        {
            using var session = new Session();
            session.Run("tab me/certificates");
            var detail = session.Run("tap Radio Procedure");
            // The expected date is built with the same short date format ("d") as the screen, so
            // the test holds in any culture.
            Assert.Contains($"Certificate\nRadio Procedure\nDate\n{new DateTime(2026, 12, 1):d}\n", detail);
            var shared = session.Run("tap share_button");
            Assert.Contains("SHARE Radio Procedure:", shared);
            // The file path is the text after ": " up to the end of the SHARE line, and the shared
            // file must name the certificate's item.
            Assert.Contains("Radio Procedure", File.ReadAllText(shared.Split(": ")[1].Split('\n')[0]));
            // Going back returns to the certificate list, which shows the other certificate with
            // its earned date.
            Assert.Contains($"First Aid | {new DateTime(2026, 11, 2):d}", session.Run("back"));
        }

        [Fact]
        public void ListsOpenTheirItemsIntoHistory()
        {
            using var session = new Session();
            session.Run("tab dashboard/following");
            Assert.Contains("OPEN http://localhost:8080/topic/navigation", session.Run("tap Navigation"));
            Assert.Contains("OPEN http://localhost:8080/topic/navigation", session.Run("tap Navigation"));
            session.Run("tab me/notes");
            Assert.Contains("OPEN http://localhost:8080/node/c2", session.Run("tap recovery"));
            var history = session.Run("tab me/history");
            // History is ordered newest first, so the item opened last from the notes page must
            // come before the Navigation topic opened earlier.
            Assert.True(history.IndexOf("First Aid") < history.IndexOf("Navigation | 12 items"));
        }

        [Fact]
        public void SearchFindsItemsAndTakesSuggestions()
        {
            using var session = new Session();
            session.Run("tab search");
            var found = session.Run("type knot");
            Assert.Contains("* Knot Tying Tip", found);
            Assert.Contains("[Make a suggestion]", found);
            Assert.Contains("OPEN http://localhost:8080/node/t1", session.Run("tap Knot"));
            Assert.Contains("OPEN http://localhost:8080/node/t1", session.Run("tap Knot"));
            // A search that matches nothing leaves no result lines, which all start with "* ".
            Assert.DoesNotContain("* ", session.Run("type welding"));
            session.Run("tap Make a suggestion", "Welding safety");
            // Single also checks that the suggestion was stored once and only once.
            Assert.Equal("Welding safety", (string)session.Data["suggestions"].Single());
        }

        [Fact]
        public void GroupsShowTheJoinBadgeOnlyWhereTheLearnerCanJoin()
        {
            using var session = new Session();
            var groups = session.Run("tab groups");
            // The trailing line break checks that nothing follows Medics on its line, while
            // Navigators shows the join marker in place of its image.
            Assert.Contains("* (http://localhost:8080/groups/medics.png) | Medics\n", groups);
            Assert.Contains("* (join) | Navigators", groups);
            Assert.Contains("OPEN http://localhost:8080/group/navigators", session.Run("tap Navigators"));
            Assert.Contains("OPEN http://localhost:8080/group/navigators", session.Run("tap Navigators"));
        }
    }
}
