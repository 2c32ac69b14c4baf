using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using RalraTix.Helpers;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// Issue 11: the Assignments tab, the details page (view, add, edit, delete, rank and vessel search)
    /// and rotations, against the web API stand-in.
    /// </summary>
    [Collection("Phone")]
    public class AssignmentTests
    {
        /// <summary>
        /// Criteria that ask GetAssignmentList for every assignment of the sample member, who is
        /// member 1 in every server query here.
        /// </summary>
        private static readonly object AllOfMember = new { criteria = new { memberid = 1 } };

        [Fact]
        public void TheListShowsEachAssignmentAndARowOpensInViewModeWithItsRotationRows()
        {
            using (var session = AppSession.Start())
            {
                // Seeding before Open matters: the seeded row is the seventh next to the sample's
                // six.
                Seed(session);
                var screen = Open(session);

                Assert.Contains("label: Assignments(7)", screen);
                // The seed is private and rotational, so its row carries both the lock and the
                // rotational icon, next to its rank, vessel and both dates.
                var row = Row(screen, "Ocean Star");
                foreach (var part in new[] { "image: ShipIcon", "label: Bosun, MV Aurora", "label: 01 Mar 2025", "label: 01 May 2025", "image: LockIcon", "image: RotationalIcon" })
                    Assert.Contains(part, row);
                // A sample row without those flags shows neither icon, and its label keeps the
                // leading comma even when the first part is empty.
                row = Row(screen, "Starlord Shipping Core");
                Assert.Contains("image: CorporateIcon", row);
                Assert.Contains("label: , Columnbia Ship Management", row);
                Assert.DoesNotContain("LockIcon", row);
                Assert.DoesNotContain("RotationalIcon", row);

                screen = session.Tap("label: Ocean Star");
                Assert.StartsWith("page: AssignmentDetailsPage \"View Assignment\"", screen);
                // In view mode the rotational switch reflects the saved flag but cannot be
                // changed.
                Assert.Contains("switch: on (disabled)", screen);
                // The two seeded rotation rows share 1 April, so three distinct dates appear after
                // the Rotational label.
                var rotation = screen.Substring(screen.IndexOf("label: Rotational"));
                foreach (var date in new[] { "01 Mar 2025", "01 Apr 2025", "01 May 2025" })
                    Assert.Contains("label: " + date, rotation);

                // Back on the list, the same row opens again.
                Assert.StartsWith("page: DashboardPage", session.Do("back"));
                // A second tap after going back must open the details page again, not leave the
                // list stuck.
                Assert.StartsWith("page: AssignmentDetailsPage \"View Assignment\"", session.Tap("label: Ocean Star"));
            }
        }

        [Fact]
        public void AddValidatesSavesGoesBackToTheListAndFetchesTheSeaTimeAgain()
        {
            using (var session = AppSession.Start())
            {
                // Without a seed, the sample's 19 days at sea still round down to 0 months.
                Assert.Contains("label: 0yrs 0mths", session.LogInToDashboard());
                session.Tap("assignment_tabicon");
                var screen = session.Tap("imagebutton: AddIcon");
                Assert.StartsWith("page: AssignmentDetailsPage \"Add Assignment\"", screen);
                Assert.Contains("entry: (Company)", screen);
                // SAVE on the empty form must warn, and the alert has to be answered before
                // anything else can be tapped.
                Assert.Contains("alert: Warning:", session.Tap("button: SAVE"));
                session.Do("answer OK");

                // The picker is found by its item list, which starts with At Sea.
                session.Pick("[At Sea|", "At Sea");
                // Ends today: the date the end picker already shows.
                Fill(session, "Blue Sea Lines", DateTime.Today.AddDays(-180), DateTime.Today);
                session.Pick("[Others|Container", "Container");
                // Both search fields show the placeholder (Search) while empty; once the vessel
                // search holds MV Aurora, the next Find for (Search) reaches the rank search.
                session.Type("(Search)", "MV Aurora");
                session.Type("(Search)", "Second Officer");
                session.Type("(Flag)", "Panama");
                // Rotation rows of a week each; the last one ends today and shows it.
                Assert.Contains("entry: " + DateTime.Today.ToString("dd/MM/yyyy"), session.Tap("imagebutton: UncheckedIcon"));
                Assert.Contains("alert: Success: Assignment Saved", session.Tap("button: SAVE"));

                screen = session.Do("answer OK");
                Assert.Contains("label: Assignments(7)", screen);
                Assert.Contains("label: Second Officer, MV Aurora", Row(screen, "Blue Sea Lines"));
                // Single fails on no match or duplicates, so this also proves the save happened
                // exactly once.
                var saved = session.Ask("GetAssignmentList", AllOfMember).Single(x => (string)x["company"] == "Blue Sea Lines");
                Assert.Equal(DateTime.Today, (DateTime)saved["enddate"]);
                // 180 days and the sample's 19 at sea.
                Assert.Contains("label: 0yrs 6mths", session.Tap("home_tabicon"));
            }
        }

        [Fact]
        public void EditSavesTheChangeAndShowsItInViewMode()
        {
            using (var session = AppSession.Start())
            {
                // The seed's id is kept for the details query and for the delete that follows.
                var id = Seed(session);
                Open(session);
                session.Tap("label: Ocean Star");
                Assert.StartsWith("page: AssignmentDetailsPage \"Edit Assignment\"", session.Tap("imagebutton: EditIcon"));
                // The company entry is found by its current value, since in edit mode it no longer
                // shows a placeholder.
                session.Type("entry: Ocean Star", "Ocean Star Lines");

                Assert.Contains("alert: Success: Assignment Updated", session.Tap("button: SAVE"));
                var screen = session.Do("answer OK");
                Assert.StartsWith("page: AssignmentDetailsPage \"View Assignment\"", screen);
                Assert.Contains("label: Ocean Star Lines", screen);
                // Assignment type 0 matches the seed; the two rotation rows must survive an edit
                // of another field.
                var saved = session.Ask("GetAssignmentDetails", new { assignmentid = id, assignmenttype = 0 });
                Assert.Equal("Ocean Star Lines", (string)saved["company"]);
                Assert.Equal(2, saved["rotationalassignments"].Count());

                // A save the server refuses (the assignment is gone) warns instead of reporting success.
                session.Tap("imagebutton: EditIcon");
                // Deleting on the server while the edit page is open makes the app's own save
                // fail.
                session.Ask("DeleteAssignment", new { memberid = 1, assignmentid = id, assignmenttype = 0 });
                screen = session.Tap("button: SAVE");
                Assert.Contains("alert: Warning:", screen);
                Assert.DoesNotContain("Success", screen);
            }
        }

        [Fact]
        public void DeleteAsksFirstThenRemovesTheAssignment()
        {
            using (var session = AppSession.Start())
            {
                // Legendary comes from the sample data, so no seed is needed.
                Open(session);
                session.Tap("label: Legendary");
                Assert.Contains("alert: Are you sure you want to delete this assignment?", session.Tap("imagebutton: DeleteIcon"));
                // NO only closes the question; the assignment stays and no further alert follows.
                Assert.DoesNotContain("alert:", session.Do("answer NO"));
                session.Tap("imagebutton: DeleteIcon");

                // YES deletes and returns to the list, now 6 minus 1.
                var screen = session.Do("answer YES");
                Assert.StartsWith("page: DashboardPage", screen);
                Assert.Contains("label: Assignments(5)", screen);
                Assert.DoesNotContain("Legendary", screen);
                Assert.DoesNotContain(session.Ask("GetAssignmentList", AllOfMember), x => (string)x["company"] == "Legendary");
            }
        }

        [Fact]
        public void TypingARankOrVesselListsMatchesAndAPickFillsTheField()
        {
            using (var session = AppSession.Start())
            {
                Seed(session);
                Open(session);
                session.Tap("imagebutton: AddIcon");

                // The first (Search) is the vessel field; one letter is enough to list matching
                // vessels.
                var screen = session.Type("(Search)", "M");
                Assert.Contains("row: MV Aurora", screen);
                Assert.Contains("entry: MV Aurora", session.Tap("row: MV Aurora"));
                // With the vessel filled, this typing reaches the rank search; S matches both
                // ranks below.
                screen = session.Type("(Search)", "S");
                Assert.Contains("row: Second Officer", screen);
                Assert.Contains("row: Senior Consultant", screen);
                Assert.Contains("entry: Senior Consultant", session.Tap("row: Senior Consultant"));
            }
        }

        [Fact]
        public void RotationSplitsTheDatesByWeeksTakesRowsAndIsSavedWithTheAssignment()
        {
            using (var session = AppSession.Start())
            {
                Open(session);
                session.Tap("imagebutton: AddIcon");
                // The desk template swaps the vessel fields for country, location and job title.
                session.Pick("[At Sea|", "Assigned to Desk");
                Fill(session, "Desk Co", new DateTime(2024, 1, 1), new DateTime(2025, 1, 29));
                session.Pick("[France|", "France");
                session.Type("(Location)", "Paris");
                session.Type("(Job Title)", "Purser");
                // From 1 Jan 2024 to 29 Jan 2025 is more than a year, so turning rotation on is
                // refused.
                Assert.Contains("alert: Warning: For rotational assignments, the range between start date and end date must be less than 1 year.",
                    session.Tap("imagebutton: UncheckedIcon"));
                // After the refusal the switch stays off.
                Assert.Contains("imagebutton: UncheckedIcon", session.Do("answer OK"));
                // The range is now 1 to 29 January: 28 days.
                SetDate(session, "label: Start Date*", new DateTime(2025, 1, 1));

                // One-week periods split 28 days into four rows (1-8, 8-15, 15-22, 22-29), each
                // with a remove image.
                var screen = session.Tap("imagebutton: UncheckedIcon");
                Assert.Equal(4, Count(screen, "image: RemoveIcon"));
                // Two weeks split the same span into 1-15 and 15-29.
                screen = session.Tap("imagebutton: plus_icon");
                Assert.Contains("entry: 2", screen);
                Assert.Equal(2, Count(screen, "image: RemoveIcon"));
                // Back to one week, four rows again.
                Assert.Equal(4, Count(session.Tap("imagebutton: minus_icon"), "image: RemoveIcon"));
                session.Tap("imagebutton: plus_icon");
                // AddIcon appends an empty row to the two 14-day rows.
                Assert.Equal(3, Count(session.Tap("image: AddIcon"), "image: RemoveIcon"));
                // Find takes the first remove image, so the 1-15 row goes and no entry shows
                // 01/01/2025 any more.
                screen = session.Tap("image: RemoveIcon");
                Assert.Equal(2, Count(screen, "image: RemoveIcon"));
                Assert.DoesNotContain("entry: 01/01/2025", screen);
                // The added row: its end picker comes first.
                var end = session.Find("entry: (dd/mm/yyyy)") + 1;
                session.Do("date " + (end + 2) + " 2025-02-01");
                session.Do("date " + end + " 2025-02-05");

                Assert.Contains("alert: Success: Assignment Saved", session.Tap("button: SAVE"));
                session.Do("answer OK");
                var saved = session.Ask("GetAssignmentList", AllOfMember).Single(x => (string)x["company"] == "Desk Co");
                Assert.True((bool)saved["isrotational"]);
                // Saved unit is 2 weeks × 7 = 14 days, and the rows are the kept 15-29 January row
                // and the added 1-5 February one.
                Assert.Equal(14, (int)saved["rotationalunitindays"]);
                Assert.Equal(new[] { "2025-01-15/2025-01-29", "2025-02-01/2025-02-05" },
                    saved["rotationalassignments"].Select(x => $"{(DateTime)x["startdate"]:yyyy-MM-dd}/{(DateTime)x["enddate"]:yyyy-MM-dd}"));
            }
        }

        [Fact]
        public void SaveNeedsTheFieldsOfItsTemplateAnEndAfterTheStartAndBothDatesOnEachRotationRow()
        {
            using (var session = AppSession.Start())
            {
                Open(session);
                session.Tap("imagebutton: AddIcon");
                // For the At Sea template, nine fields are required; Country is not one of them.
                var alert = Alert(session.Tap("button: SAVE"));
                foreach (var field in new[] { "Assignment Type", "Company", "Department", "Start Date", "End Date", "Rank", "Vessel Name", "Vessel Type", "Flag" })
                    Assert.Contains("The " + field + " field is required", alert);
                Assert.DoesNotContain("Country", alert);

                session.Do("answer OK");
                // Switching to desk changes the required set: Country, Location and Job Title
                // appear, and every vessel field drops out.
                session.Pick("[At Sea|", "Assigned to Desk");
                alert = Alert(session.Tap("button: SAVE"));
                foreach (var field in new[] { "Country", "Location", "Job Title" })
                    Assert.Contains("The " + field + " field is required", alert);
                Assert.DoesNotContain("Vessel", alert);

                session.Do("answer OK");
                session.Pick("[France|", "France");
                session.Type("(Location)", "Paris");
                session.Type("(Job Title)", "Purser");
                SetDate(session, "label: Start Date*", new DateTime(2025, 3, 1));
                // An end before the start warns as soon as the date is set, not only on save.
                Assert.Contains("alert: Warning: End Date must be greater than Start date",
                    SetDate(session, "label: End Date*", new DateTime(2025, 2, 1)));
                session.Do("answer OK");
                session.Type("(Company)", "Desk Co");
                session.Pick("[Others|Catering", "Deck Department");
                // With every required field filled, the date order is the only error left; each
                // error is listed after a bullet.
                Assert.Equal("• End Date must be greater than Start date", Alert(session.Tap("button: SAVE")));

                session.Do("answer OK");
                SetDate(session, "label: End Date*", new DateTime(2025, 3, 20));
                session.Tap("imagebutton: UncheckedIcon");
                session.Tap("image: AddIcon");
                // An added rotation row without dates blocks the save on its own.
                Assert.Equal("• Rotational Assignments must have a Start and End date", Alert(session.Tap("button: SAVE")));
            }
        }

        [Fact]
        public void TheIntervalSplitCutsTheLastPeriodAtTheEnd()
        {
            // Each interval prints as start-end in dd/MM form, with intervals separated by spaces.
            string Split(DateTime start, DateTime end, int days) =>
                string.Join(" ", DateHelpers.GetIntervalDates(start, end, days).Select(x => $"{x.Key:dd/MM}-{x.Value:dd/MM}"));

            // 24 Nov plus 7-day steps gives 1 Dec and 8 Dec; the next step would reach 15 Dec, so
            // the last interval is cut at the end, 13 Dec.
            Assert.Equal("24/11-01/12 01/12-08/12 08/12-13/12", Split(new DateTime(2012, 11, 24), new DateTime(2012, 12, 13), 7));
            Assert.Equal("01/01-15/01 15/01-29/01", Split(new DateTime(2025, 1, 1), new DateTime(2025, 1, 29), 14));
            // A period longer than the span yields one interval ending at the end date.
            Assert.Equal("01/01-05/01", Split(new DateTime(2025, 1, 1), new DateTime(2025, 1, 5), 28));
            // Equal start and end dates give no interval at all.
            Assert.Equal(string.Empty, Split(new DateTime(2025, 1, 1), new DateTime(2025, 1, 1), 7));
        }

        /// <summary>Posts a private, rotational at-sea assignment for the sample member; returns its id.</summary>
        private static int Seed(AppSession session)
        {
            // The reply's data is the new id. The keys are the API's lowercase names, and the two
            // rotation rows meet on 1 April, giving the three dates the first test checks.
            return (int)session.Ask("AddAssignment", new Dictionary<string, object>
            {
                ["assignmenttype"] = 0, ["company"] = "Ocean Star", ["departmentid"] = 69, ["department"] = "Deck Department",
                ["vesseltypeid"] = 81, ["vesseltype"] = "Container", ["vesselid"] = 500, ["vessel"] = "MV Aurora",
                ["rankid"] = 600, ["rankname"] = "Bosun", ["portofregistry"] = "Panama", ["startdate"] = "2025-03-01",
                ["enddate"] = "2025-05-01", ["isprivate"] = true, ["isrotational"] = true, ["rotationalunitindays"] = 31,
                ["rotationalassignments"] = new[]
                {
                    new { rankname = "Bosun", startdate = "2025-03-01", enddate = "2025-04-01" },
                    new { rankname = "Bosun", startdate = "2025-04-01", enddate = "2025-05-01" }
                }
            });
        }

        /// <summary>
        /// Returns the screen after the tab switch, so callers can check the list without another
        /// read.
        /// </summary>
        private static string Open(AppSession session)
        {
            session.LogInToDashboard();
            return session.Tap("assignment_tabicon");
        }

        private static void Fill(AppSession session, string company, DateTime start, DateTime end)
        {
            session.Type("(Company)", company);
            // The department picker is found by its item list, which starts with Others, then
            // Catering.
            session.Pick("[Others|Catering", "Deck Department");
            SetDate(session, "label: Start Date*", start);
            SetDate(session, "label: End Date*", end);
        }

        /// <summary>Sets the date picker that follows the label.</summary>
        private static string SetDate(AppSession session, string label, DateTime date)
        {
            // The date picker is the element numbered right after its label; the command takes the
            // date as yyyy-MM-dd.
            return session.Do("date " + (session.Find(label) + 1) + " " + date.ToString("yyyy-MM-dd"));
        }

        /// <summary>The lines of the list row that holds the text.</summary>
        private static string Row(string screen, string text)
        {
            var lines = screen.Split('\n');
            // Search backward from the first line holding the text to the nearest line ending in "
            // row". If the text is not on screen at all, FindIndex gives -1 and FindLastIndex
            // throws.
            var start = Array.FindLastIndex(lines, Array.FindIndex(lines, l => l.Contains(text)), l => l.EndsWith(" row"));
            // A row's parts are the lines directly under it that are indented by two spaces.
            return string.Join("\n", lines.Skip(start + 1).TakeWhile(l => l.StartsWith("  ")));
        }

        private static string Alert(string screen)
        {
            // Exactly one alert line must be on screen. From "alert: Warning: • End Date must be
            // greater than Start date [OK]" this leaves "• End Date must be greater than Start
            // date"; the fixed prefix length assumes a warning.
            return screen.Split('\n').Single(l => l.StartsWith("alert: ")).Replace(" [OK]", string.Empty).Substring("alert: Warning: ".Length);
        }

        private static int Count(string screen, string text)
        {
            // Counts matching lines; each rotation row contributes one remove image.
            return screen.Split('\n').Count(l => l.Contains(text));
        }
    }
}
