using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalraTix.Common.Enums;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using RalraTix.Views;
using Xamarin.Forms;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// Issue 9: the dashboard tabs, the side menu and the home feed, against the web API stand-in.
    /// </summary>
    [Collection("Phone")]
    public class DashboardTests
    {
        [Fact]
        public void EachTabShowsItsSectionUnderlinedAndATabTappedAgainReloads()
        {
            using (var session = AppSession.Start())
            {
                session.LogInToDashboard();
                // The underline sits in grid column 0 for home, 2 for documents, 4 for
                // assignments, 6 for calendar and 8 for jobs.
                Assert.Equal(0, Underlined());
                Assert.Contains("label: Documents(4)", session.Tap("imagebutton: document_tabicon"));
                Assert.Equal(2, Underlined());
                Assert.Contains("label: Assignments(", session.Tap("imagebutton: assignment_tabicon"));
                Assert.Equal(4, Underlined());
                Assert.Contains("label: Calendar", session.Tap("imagebutton: calendar_tabicon"));
                Assert.Equal(6, Underlined());
                // Calendar and jobs show only a placeholder image, identified by its resource id.
                Assert.EndsWith("CalendarListPage.Comming_Soon", ComingSoon());
                Assert.Contains("label: Jobs", session.Tap("imagebutton: jobsearch_tabicon"));
                Assert.Equal(8, Underlined());
                Assert.EndsWith("JobsListPage.Comming_Soon", ComingSoon());
                Assert.Contains("label: Status", session.Tap("imagebutton: home_tabicon"));
                Assert.Equal(0, Underlined());

                session.Tap("imagebutton: document_tabicon");
                // A document added on the server after the tab is shown appears only when the tab
                // is tapped again: 4 become 5.
                session.Ask("AddDocument", new { doctitle = "Seaman Book" });
                var screen = session.Tap("imagebutton: document_tabicon");
                Assert.Contains("label: Documents(5)", screen);
                Assert.Contains("label: Seaman Book", screen);
            }
        }

        [Fact]
        public void TheMenuGreetsTheMemberWithThePhotoOpensByTheHamburgerAndOpensAbout()
        {
            using (var session = AppSession.Start())
            {
                session.LogInToDashboard();
                var screen = session.Tap("imagebutton: hamburger");
                Assert.StartsWith("page: ContentPage \"Menu\"", screen);
                Assert.Contains("label: Demo", screen);
                Assert.Contains("image: (image)", screen);
                Assert.StartsWith("page: DashboardPage", session.Do("back"));
                Assert.StartsWith("page: ContentPage \"Menu\"", session.Tap("imagebutton: hamburger"));

                Assert.StartsWith("page: AboutPage", session.Tap("label: About"));
                Assert.StartsWith("page: DashboardPage", session.Do("back"));
            }
        }

        [Fact]
        public void ChoosingAStatusReachesTheServer()
        {
            using (var session = AppSession.Start())
            {
                session.LogInToDashboard();
                // The picker changes at once, but the server may see the status later, so the loop
                // polls up to 50 times, 100 ms apart.
                Assert.Contains("picker: On Board", session.Pick("picker: Available", "On Board"));
                for (var i = 0; i < 50 && (string)session.Ask("GetMemberStatus", new { memberid = 1 })[0]["status"] != "On Board"; i++)
                    Thread.Sleep(100);
                Assert.Equal("On Board", (string)session.Ask("GetMemberStatus", new { memberid = 1 })[0]["status"]);
                session.Tap("imagebutton: document_tabicon");
                // Leaving and returning to home must keep the chosen status.
                Assert.Contains("picker: On Board", session.Tap("imagebutton: home_tabicon"));
            }
        }

        [Fact]
        public void OpeningAlertsLowersTheUnreadCountOnTheServerAndInTheHeader()
        {
            using (var session = AppSession.Start())
            {
                // Five unread alerts before opening; opening the list marks some read, leaving 2
                // on the server and in the header.
                Assert.Equal("5", Badge(session.LogInToDashboard(), "Alerts"));
                var screen = session.Tap("label: Alerts");

                Assert.Contains("label: Certificate of Competency expired", screen);
                Assert.Equal(2, (int)session.Ask("GetAlertSummary", new { criteria = new { memberid = 1 } })["total"]);
                Assert.Equal("2", Badge(screen, "Alerts"));
            }
        }

        [Fact]
        public void NewsOpensNewestFirstLoadMoreShowsAllAndAnItemOpensItsLink()
        {
            var extra = new[]
            {
                new Media { ContentId = 91, ContentTypeId = ContentType.News, Html = "<b>Fresh news</b>", LinkedUrl = "http://news.example/fresh", PostedDate = DateTime.UtcNow.AddDays(-1) },
                new Media { ContentId = 92, ContentTypeId = ContentType.News, Html = "<b>Old news</b>", PostedDate = DateTime.UtcNow.AddDays(-30) }
            };
            // The items must be in the list when Start runs. The finally block removes them even
            // if Start throws, and the test still expects them on screen afterwards.
            FakeMediaData.Medias.AddRange(extra);
            AppSession session;
            try
            {
                session = AppSession.Start();
            }
            finally
            {
                extra.ToList().ForEach(x => FakeMediaData.Medias.Remove(x));
            }
            using (session)
            {
                var screen = session.LogInToDashboard();
                var news = Lines(screen).Where(l => l.Contains(" web: ")).ToList();
                // The first page shows three items, newest first, without the 30-day-old one.
                Assert.Equal(3, news.Count);
                Assert.Contains("Fresh news", news[0]);
                Assert.DoesNotContain("Old news", screen);

                // The row element below the last item loads more, after which all four show and
                // the oldest is last.
                screen = session.Do("tap " + Find(Lines(screen).Last(l => l.Contains(" web: ")), " row", screen));
                news = Lines(screen).Where(l => l.Contains(" web: ")).ToList();
                Assert.Equal(4, news.Count);
                Assert.Contains("Old news", news[3]);

                // Tapping the area of the fresh item opens its linked URL.
                Assert.Contains("opened: http://news.example/fresh", session.Do("tap " + Find(news[0], " area", screen)));
            }
        }

        [Fact]
        public void AnAlertRowSwitchesToDocumentsAndAnEventRowToCalendar()
        {
            using (var session = AppSession.Start())
            {
                session.LogInToDashboard();
                session.Tap("label: Alerts");
                // An alert row switches to the documents tab, in column 2.
                Assert.Contains("label: Documents(4)", session.Tap("label: Certificate of Competency expired"));
                Assert.Equal(2, Underlined());

                session.Tap("imagebutton: home_tabicon");
                session.Tap("label: Calendar");
                session.Tap("label: Salvage & Wreck Awards 2016");
                // An event row switches to the calendar tab, in column 6, so the home section's
                // Status label is gone.
                Assert.Equal(6, Underlined());
                Assert.DoesNotContain("label: Status", session.Phone.Screen);
            }
        }

        private static DashboardPage Dashboard()
        {
            // The cast chain assumes a MasterDetailPage whose detail navigation shows the
            // dashboard on top; any other page throws InvalidCastException.
            return (DashboardPage)((NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail).CurrentPage;
        }

        /// <summary>The grid column of the red line shown under a tab icon.</summary>
        private static int Underlined()
        {
            // Exactly one BoxView must be visible; Single fails otherwise.
            return Grid.GetColumn(((Grid)Dashboard().Content).Children.OfType<BoxView>().Single(x => x.IsVisible));
        }

        private static string ComingSoon()
        {
            // The main layout holds one section view, whose grid holds a single image.
            var section = (ContentView)Dashboard().FindByName<AbsoluteLayout>("mainLayout").Children.Single();
            return ((Forms9Patch.ImageSource)((Grid)section.Content).Children.OfType<Image>().Single().Source).ResourceId;
        }

        /// <summary>The count shown beside a home section's title.</summary>
        private static string Badge(string screen, string title)
        {
            // Skip to the line ending with the section title, then take the first label after it;
            // from "label: 5", cutting after the seven characters of "label: " leaves "5".
            var line = Lines(screen).SkipWhile(l => !l.EndsWith("label: " + title)).Skip(1).First(l => l.Contains("label: "));
            return line.Substring(line.IndexOf("label: ") + 7);
        }

        private static List<string> Lines(string screen)
        {
            // Carriage returns are stripped so that exact line comparisons, as in Find, still
            // match.
            return screen.Replace("\r", string.Empty).Split('\n').ToList();
        }

        /// <summary>The number of the first element whose line, below the line after, contains text.</summary>
        private static int Find(string after, string text, string screen)
        {
            // The anchor line must match exactly, untrimmed; the element found is the first line
            // after it that contains text, and its leading number is what a tap command takes.
            var line = Lines(screen).SkipWhile(l => l != after).Skip(1).First(l => l.Contains(text)).Trim();
            return int.Parse(line.Substring(0, line.IndexOf(' ')));
        }
    }
}
