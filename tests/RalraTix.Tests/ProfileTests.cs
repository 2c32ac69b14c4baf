using System;
using System.IO;
using System.Linq;
using System.Threading;
using RalraTix.Common.Models;
using Xamarin.Forms;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// Issue 12: the profile from the menu and from Home, its sections, edit and save with next of kin,
    /// education and photo, against the web API stand-in.
    /// </summary>
    [Collection("Phone")]
    public class ProfileTests
    {
        /// <summary>
        /// Starts a session and leaves it open; the caller must dispose it. Each named section
        /// label is tapped once to expand that section before the test begins.
        /// </summary>
        private static AppSession OpenProfile(params string[] sections)
        {
            var session = AppSession.Start();
            session.LogInToDashboard();
            session.Tap("imagebutton: hamburger");
            session.Tap("label: Profile");
            foreach (var section in sections)
                session.Tap("label: " + section);
            return session;
        }

        /// <summary>
        /// Fetches the server's profile for member 1, deserialized so that fields can be compared
        /// by name.
        /// </summary>
        private static MemberProfile Profile(AppSession session) => session.Ask("GetProfile", new { memberid = 1 }).ToObject<MemberProfile>();

        [Fact]
        public void ViewProfileOpensAndClosesEachSectionAndOpensRowDetails()
        {
            using (var session = OpenProfile())
            {
                var screen = session.Phone.Screen;
                Assert.StartsWith("page: ProfilePage", screen);
                Assert.Contains("label: View Profile", screen);
                Assert.Contains("label: Ref#", screen);
                Assert.Contains("label: Demo", screen);
                var sections = new[] { ("Contact Information", "Harbour House"), ("Assignments", "Starlord Shipping Core"), ("Documents", "China Crew Visa"),
                    ("Education", "University of Sunderland, Marine Engineering"), ("Next of Kin", "Lisa June Smith") };
                // Each section is tapped open, showing a known row, then tapped again to hide it,
                // so every section ends closed.
                foreach (var (section, row) in sections)
                {
                    Assert.Contains("label: " + row, session.Tap("label: " + section));
                    Assert.DoesNotContain("label: " + row, session.Tap("label: " + section));
                }

                session.Tap("label: Assignments");
                // Rows open their details pages, and back returns to the profile, not to the
                // dashboard.
                Assert.StartsWith("page: AssignmentDetailsPage", session.Tap("label: Starlord Shipping Core"));
                Assert.StartsWith("page: ProfilePage", session.Do("back"));
                session.Tap("label: Documents");
                Assert.StartsWith("page: DocumentDetailsPage", session.Tap("label: China Crew Visa"));
                Assert.StartsWith("page: ProfilePage", session.Do("back"));
            }
        }

        [Fact]
        public void BackReturnsToTheDashboardFromTheMenuOrTheHomePhoto()
        {
            using (var session = OpenProfile())
            {
                Assert.StartsWith("page: DashboardPage", session.Tap("imagebutton: back_arrow"));
                // The photo on the dashboard is a second way into the profile.
                Assert.Contains("label: View Profile", session.Tap("image: (image)"));
                Assert.StartsWith("page: DashboardPage", session.Tap("imagebutton: back_arrow"));
            }
        }

        [Fact]
        public void EditValidatesThenSavesBasicContactAndNextOfKin()
        {
            using (var session = OpenProfile("Contact Information", "Next of Kin"))
            {
                var screen = session.Tap("imagebutton: toolbar_edit_icon");
                Assert.Contains("label: Edit Profile", screen);
                Assert.Contains("button: SAVE", screen);
                Assert.Contains("button: CANCEL", screen);

                // Clearing the first name must be refused with a warning before anything is saved.
                session.Type("entry: Demo", "");
                Assert.Contains("alert: Warning: • The First Name field is required.", session.Tap("button: SAVE"));
                session.Do("answer OK");
                // The emptied field is now found by its placeholder.
                session.Type("(First Name)", "Dora");
                session.Type("entry: G11AA", "EH66AA");
                session.Type("entry: Lisa June Smith", "Ann Smith");
                // A valid save goes straight back to view mode, with no success alert to answer.
                screen = session.Tap("button: SAVE");

                Assert.Contains("label: View Profile", screen);
                Assert.DoesNotContain("button: SAVE", screen);
                Assert.Contains("label: Dora", screen);
                Assert.Contains("label: EH66AA", screen);
                Assert.Contains("label: Ann Smith", screen);
                // The server record holds all three changes, with the next of kin as its only
                // entry.
                var profile = Profile(session);
                Assert.Equal("Dora", profile.Member.FirstName);
                Assert.Equal("EH66AA", profile.Member.ResidentZipCode);
                Assert.Equal("Ann Smith", profile.NextOfKinDetails.Single().Fullname);
            }
        }

        [Fact]
        public void CancelOnAnEditAfterASaveLeavesTheSavedValueForTheReopenedProfile()
        {
            using (var session = OpenProfile())
            {
                session.Tap("imagebutton: toolbar_edit_icon");
                session.Type("entry: Demo", "Dora");
                session.Tap("button: SAVE");
                session.Tap("imagebutton: toolbar_edit_icon");
                session.Type("entry: Dora", "Eve");
                // Cancel must restore the last saved value, so the profile reopened from the menu
                // shows the saved first name and not the cancelled one.
                session.Tap("button: CANCEL");

                session.Tap("imagebutton: back_arrow");
                session.Tap("imagebutton: hamburger");
                var screen = session.Tap("label: Profile");
                Assert.Contains("label: Dora", screen);
                Assert.DoesNotContain("label: Eve", screen);
            }
        }

        [Fact]
        public void EducationIsEditedDeletedAndAddedInTheFreeSlot()
        {
            using (var session = OpenProfile("Education"))
            {
                session.Tap("imagebutton: toolbar_edit_icon");
                session.Type("entry: Marine Engineering", "Naval Architecture");
                // Clearing the second entry's level and institution deletes that entry on save,
                // leaving one education on the server.
                session.Type("entry: Masters", "");
                session.Type("entry: Tianjin University", "");
                var screen = session.Tap("button: SAVE");
                Assert.Contains("label: University of Sunderland, Naval Architecture", screen);
                Assert.DoesNotContain("Tianjin", screen);
                Assert.Equal("Naval Architecture", Profile(session).EducationDetails.Single().Specialization);

                screen = session.Tap("imagebutton: toolbar_edit_icon");
                // The free slot's fields are found by placeholder.
                session.Type("(Education Level)", "Diploma");
                session.Type("(Institution)", "Glasgow College");
                session.Type("(Specialization)", "Nautical Science");
                // The start date is the fourth date picker on screen; its name is the first word
                // of that trimmed line.
                session.Do("date " + screen.Split('\n').Where(l => l.Contains(" date: ")).ElementAt(3).Trim().Split(' ')[0] + " 2010-09-01");
                screen = session.Tap("button: SAVE");
                Assert.Contains("label: Glasgow College, Nautical Science", screen);
                Assert.Contains("label: 01 Sep 2010", screen);
                var added = Profile(session).EducationDetails.Single(x => x.EducationLevel == "Diploma");
                Assert.Equal(new DateTime(2010, 9, 1), added.StartDate);
            }
        }

        [Fact]
        public void APhotoOver2MbIsRefusedAndAPickedPhotoIsSavedAndShownInTheMenu()
        {
            var media = Path.Combine(Path.GetTempPath(), "ralratix-media-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(media);
            Environment.SetEnvironmentVariable("RALRATIX_MEDIA", media);
            try
            {
                using (var session = OpenProfile())
                {
                    session.Tap("imagebutton: toolbar_edit_icon");
                    // One byte over 2 MB in 1024-based units: 2 × 1024 × 1024 + 1 = 2,097,153
                    // bytes, which must be refused.
                    File.WriteAllBytes(Path.Combine(media, "big.png"), new byte[2 * 1024 * 1024 + 1]);
                    Assert.Contains("alert: Warning: Profile Photo size is too large.", session.Tap("imagebutton: photo_edit_icon"));
                    session.Do("answer OK");

                    // The oversized file is removed before a valid one is written.
                    File.Delete(Path.Combine(media, "big.png"));
                    var photo = new MemoryStream();
                    // An image embedded in the app's own assembly supplies a small valid picture.
                    typeof(App).Assembly.GetManifestResourceStream("RalraTix.Resources.Images.Views.DocumentListPage.AddIcon.png").CopyTo(photo);
                    File.WriteAllBytes(Path.Combine(media, "photo.png"), photo.ToArray());
                    session.Tap("imagebutton: photo_edit_icon");
                    Assert.Contains("label: View Profile", session.Tap("button: SAVE"));
                    // The server stores exactly the bytes that were picked.
                    Assert.Equal(photo.ToArray(), session.Ask("GetProfilePhoto", new { memberid = 1 }).ToObject<byte[]>());

                    session.Tap("imagebutton: back_arrow");
                    Assert.Contains("image: (image)", session.Tap("imagebutton: hamburger"));
                    // The menu's ProfileImage is a stream source; reading the stream shows that
                    // the menu displays the same picture.
                    var menu = (StreamImageSource)((ViewModels.MainMasterDetailPageViewModel)Application.Current.MainPage.BindingContext).ProfileImage;
                    using (var shown = new MemoryStream())
                    {
                        menu.Stream(CancellationToken.None).Result.CopyTo(shown);
                        Assert.Equal(photo.ToArray(), shown.ToArray());
                    }
                }
            }
            finally
            {
                // Cleared in finally so that other tests do not pick from this folder.
                Environment.SetEnvironmentVariable("RALRATIX_MEDIA", null);
                Directory.Delete(media, true);
            }
        }
    }
}
