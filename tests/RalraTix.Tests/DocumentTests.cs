using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using RalraTix.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// Issue 10: the Documents tab, the details page, attachments and reminders, against the web API stand-in.
    /// </summary>
    [Collection("Phone")]
    public class DocumentTests
    {
        /// <summary>
        /// Request body for member 1, shaped as criteria.memberid, with which the list test and
        /// Server query GetDocumentList.
        /// </summary>
        private static readonly object Member = new { criteria = new { memberid = 1 } };

        /// <summary>Logs in, opens the Documents tab and, when title is given, that document in view mode.</summary>
        private static string Open(AppSession session, string title = null)
        {
            session.LogInToDashboard();
            session.Tap("document_tabicon");
            // Waiting for the heading that starts with "Documents(" holds the test until the list
            // has loaded and its count is drawn; the list test checks the screen text returned
            // here.
            var screen = session.WaitFor("label: Documents(");
            // With a title, tapping that row returns the details page's screen instead of the
            // list's.
            return title == null ? screen : session.Tap("label: " + title);
        }

        /// <summary>Sets the nth (from 1) date picker on screen.</summary>
        private static string Date(AppSession session, int nth, string date)
        {
            // Each picker shows on its own screen line containing " date: "; trimming the line
            // leaves the picker's name as the text before the first space, and the date command
            // needs that name. For nth 3 the third such line is used, and ElementAt throws if
            // there are fewer pickers.
            var line = session.Phone.Screen.Split('\n').Select(l => l.Trim()).Where(l => l.Contains(" date: ")).ElementAt(nth - 1);
            return session.Do("date " + line.Substring(0, line.IndexOf(' ')) + " " + date);
        }

        private static JObject Server(AppSession session, string title)
        {
            return session.Ask("GetDocumentList", Member).Cast<JObject>().FirstOrDefault(d => (string)d["doctitle"] == title);
        }

        private static string Alert(string screen)
        {
            // Returns an empty string rather than null when no alert is on screen, so callers can
            // search the result without a null check.
            return screen.Split('\n').FirstOrDefault(l => l.StartsWith("alert:")) ?? "";
        }

        private static T FindView<T>(Element element) where T : Element
        {
            // Searches depth first through LogicalChildren: it returns the element itself if it is
            // a T, otherwise the first match found among its children in order, or null when the
            // subtree has none.
            return element as T ?? element.LogicalChildren.Select(FindView<T>).FirstOrDefault(x => x != null);
        }

        private static string Root()
        {
            // Climbs from the test binaries' folder one parent at a time until it reaches the
            // folder holding RalraTix.sln, so resource paths can be built from the repository root
            // wherever the tests run.
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "RalraTix.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        /// <summary>Fills the add form's required fields for a Travel document titled title.</summary>
        private static void Fill(AppSession session, string title, string issue, string expiry)
        {
            // The type is picked from the empty picker first, then the text fields are typed.
            session.Pick("picker: ()", "Travel");
            session.Type("(Document Title)", title);
            session.Type("(Document Number)", "V-100");
            // The issue date is the first date picker on the form and the expiry the second.
            Date(session, 1, issue);
            Date(session, 2, expiry);
            // Setting the dates may leave an alert on screen; it is dismissed only when one is
            // present, so the remaining fields can still be reached.
            if (session.Phone.Screen.Contains("alert:"))
                session.Do("answer OK");
            // Place of issue: the country picker showing France is switched to China, then the
            // issuer is found by typing "E" into the search box and tapping its row.
            session.Pick("picker: () [France", "China");
            session.Type("entry: (Search)", "E");
            session.Tap("row: Embassy of China");
        }

        [Fact]
        public void TheListShowsEachDocumentWithItsAlertIconAndARowOpensItInViewMode()
        {
            using (var session = AppSession.Start())
            {
                var screen = Open(session);
                var documents = session.Ask("GetDocumentList", Member);
                // The tab heading carries the count of the server's list, so a row that is missing
                // or shown twice in the app fails here.
                Assert.Contains("label: Documents(" + documents.Count() + ")", screen);
                foreach (var document in documents)
                {
                    Assert.Contains("label: " + (string)document["doctitle"], screen);
                    // Expiry is shown as a two-digit day, short month name and four-digit year.
                    Assert.Contains("label: " + ((DateTime)document["expirydate"]).ToString("dd MMM yyyy"), screen);
                }
                Assert.Contains("label: Type:", screen);
                // The alert icon does not appear in the screen text, so the page is found in the
                // live Forms tree and its view model rows are read directly.
                var list = FindView<DocumentListPage>(Application.Current.MainPage);
                var rows = ((DocumentListPageViewModel)list.BindingContext).DocumentsList;
                foreach (var row in rows)
                {
                    var colour = (string)documents.First(d => (int)d["docid"] == row.Model.DocId)["colorcode"];
                    // colorcode R maps to the AlertRed resource and O to AlertOrange; any other
                    // code, including a missing one, is expected as AlertYellow.
                    Assert.EndsWith(".Alert" + (colour == "R" ? "Red" : colour == "O" ? "Orange" : "Yellow"), ((Forms9Patch.ImageSource)row.AlertIcon).ResourceId);
                }

                screen = session.Tap("label: Passport");
                // A row opens the details page in view mode: the fields appear as labels, editing
                // is offered through the edit icon, and there is no SAVE button.
                Assert.StartsWith("page: DocumentDetailsPage \"View Document\"", screen);
                Assert.Contains("label: 533401264", screen);
                Assert.Contains("label: Consulate General, Paris", screen);
                Assert.Contains("imagebutton: EditIcon", screen);
                Assert.DoesNotContain("button: SAVE", screen);
            }
        }

        [Fact]
        public void AddValidatesThenSavesTheDocumentAndTheListShowsIt()
        {
            using (var session = AppSession.Start())
            {
                Open(session);
                var screen = session.Tap("imagebutton: AddIcon");
                Assert.StartsWith("page: DocumentDetailsPage \"Add Document\"", screen);
                Assert.Contains("entry: (Document Title)", screen);

                // Saving the untouched form must be refused with the title rule among the
                // messages; the alert is dismissed before the form is filled.
                Assert.Contains("The Document Title field is required", Alert(session.Tap("button: SAVE")));
                session.Do("answer OK");
                // Issued today: the date the picker already shows.
                Fill(session, "Seaman Visa", DateTime.Today.ToString("yyyy-MM-dd"), "2030-01-01");
                Assert.Contains("alert: Success: Document Saved", session.Tap("button: SAVE"));

                // Answering the success alert returns to the dashboard, whose list already
                // includes the new document.
                screen = session.Do("answer OK");
                Assert.StartsWith("page: DashboardPage", screen);
                Assert.Contains("label: Seaman Visa", screen);
                // After one add the total must be 5.
                Assert.Contains("label: Documents(5)", screen);
                // The server record, not just the screen, must hold the typed number, the issuer
                // picked through search and the chosen expiry.
                var saved = Server(session, "Seaman Visa");
                Assert.Equal("V-100", (string)saved["referenceno"]);
                Assert.Equal("Embassy of China", (string)saved["issuedby"]);
                Assert.Equal(new DateTime(2030, 1, 1), (DateTime)saved["expirydate"]);
            }
        }

        [Fact]
        public void EditAfterACancelledEditSavesTheChangeAndTheListShowsItWhenThePageCloses()
        {
            using (var session = AppSession.Start())
            {
                // Issued by a typed-in (custom) entry that has an id.
                var passport = (JObject)session.Ask("GetDocumentDetails", new { memberid = 1, docid = (int)Server(session, "Passport")["docid"] });
                passport["issuedby"] = null;
                passport["issuedbyid"] = 0;
                passport["issuedbyex"] = "Harbour Agent";
                passport["issuedbyexid"] = 7;
                session.Ask("ModifyDocument", passport);
                Open(session, "Passport");
                session.Tap("imagebutton: EditIcon");
                // Cancelling an edit must return to view mode; the second tap on the edit icon
                // checks that the page can still switch into edit mode afterwards.
                Assert.StartsWith("page: DocumentDetailsPage \"View Document\"", session.Tap("button: CANCEL"));
                var screen = session.Tap("imagebutton: EditIcon");
                Assert.StartsWith("page: DocumentDetailsPage \"Edit Document\"", screen);
                session.Type("entry: Passport", "French Passport");
                // A new name typed over it is not linked to the earlier entry's id.
                session.Type("entry: Harbour Agent", "Quay Agent");
                Assert.Contains("alert: Success: Document Updated", session.Tap("button: SAVE"));
                screen = session.Do("answer OK");
                Assert.StartsWith("page: DocumentDetailsPage \"View Document\"", screen);
                Assert.Contains("label: French Passport", screen);
                var saved = Server(session, "French Passport");
                // The document number, which was not touched, survives the edit.
                Assert.Equal("533401264", (string)saved["referenceno"]);
                Assert.Equal("Quay Agent", (string)saved["issuedbyex"]);
                Assert.Equal(0, (int)saved["issuedbyexid"]);

                // Leaving the details page must refresh the dashboard list with the new title.
                screen = session.Tap("imagebutton: BackArrow");
                Assert.StartsWith("page: DashboardPage", screen);
                Assert.Contains("label: French Passport", screen);
            }
        }

        [Fact]
        public void DeleteAsksThenRemovesTheDocument()
        {
            using (var session = AppSession.Start())
            {
                Open(session, "Schengen Visa");
                // Delete asks for confirmation first; YES removes the document on the server and
                // returns to the dashboard with the count one lower.
                var screen = session.Tap("imagebutton: DeleteIcon");
                Assert.Contains("alert: Are you sure you want to delete this document?", screen);
                screen = session.Do("answer YES");
                Assert.StartsWith("page: DashboardPage", screen);
                Assert.Contains("label: Documents(3)", screen);
                Assert.DoesNotContain("Schengen Visa", screen);
                Assert.Null(Server(session, "Schengen Visa"));
            }
        }

        [Fact]
        public void AttachmentsFromTheGalleryAndTheCameraAreUploadedAndSavedAndClearingDeletesThem()
        {
            // A folder name with a dot, as app storage paths have.
            var media = Path.Combine(Path.GetTempPath(), "ralratix.media-" + Guid.NewGuid().ToString("N"));
            // The media folder holds the one file that the gallery and camera pickers return: the
            // first PNG among the list page's image resources, copied as photo.png. RALRATIX_MEDIA
            // points the app at this folder.
            Directory.CreateDirectory(media);
            File.Copy(Directory.GetFiles(Path.Combine(Root(), "001_RalraTix", "src", "Resources", "Images", "Views", "DocumentListPage"), "*.png")[0], Path.Combine(media, "photo.png"));
            Environment.SetEnvironmentVariable("RALRATIX_MEDIA", media);
            try
            {
                using (var session = AppSession.Start())
                {
                    Open(session, "China Crew Visa");
                    // The document id is read from the server so that details and preview can be
                    // requested directly.
                    var id = (int)Server(session, "China Crew Visa")["docid"];
                    var bytes = File.ReadAllBytes(Path.Combine(media, "photo.png"));
                    // Gallery first, then camera; each replaces the attachment on the same
                    // document through a full edit and save.
                    foreach (var picker in new[] { "ChooseFileIcon", "CameraIcon" })
                    {
                        session.Tap("imagebutton: EditIcon");
                        var screen = session.Tap("imagebutton: " + picker);
                        // A picked file shows the remove icon before it is saved.
                        Assert.Contains("imagebutton: RemoveIcon", screen);
                        Assert.Contains("alert: Success: Document Updated", session.Tap("button: SAVE"));
                        session.Do("answer OK");
                        var details = session.Ask("GetDocumentDetails", new { memberid = 1, docid = id });
                        var name = (string)details["filename"];
                        Assert.Contains("label: " + name, session.Phone.Screen);
                        // The gallery keeps the picked file's name and the png extension, while
                        // the camera's file is saved under a .jpg name with the jpg extension.
                        Assert.EndsWith(picker == "CameraIcon" ? ".jpg" : "photo.png", name);
                        Assert.Equal(picker == "CameraIcon" ? "jpg" : "png", (string)details["fileextension"]);
                        // Both pickers must upload the same bytes, as the stored content returned
                        // by PreviewDocument shows.
                        Assert.Equal(bytes, (byte[])session.Ask("PreviewDocument", new { docid = id })["filecontent"]);
                    }

                    session.Tap("imagebutton: EditIcon");
                    // Removing asks first; after YES the icon disappears and the server already
                    // has no file name, without SAVE being tapped.
                    Assert.Contains("alert: Are you sure you want to delete this attachment?", session.Tap("imagebutton: RemoveIcon"));
                    Assert.DoesNotContain("imagebutton: RemoveIcon", session.Do("answer YES"));
                    Assert.Null((string)session.Ask("GetDocumentDetails", new { memberid = 1, docid = id })["filename"]);
                }
            }
            finally
            {
                // Cleared and deleted in finally so that a failed assertion does not leave later
                // tests using this folder.
                Environment.SetEnvironmentVariable("RALRATIX_MEDIA", null);
                Directory.Delete(media, true);
            }
        }

        [Fact]
        public void ViewAttachmentShowsThePdfOrTheImageAndBackReturns()
        {
            using (var session = AppSession.Start())
            {
                // Four bytes are stored as the attachment of document 3 under a .png name by
                // writing the record back with ModifyDocument; filecontent is sent as a JSON array
                // of numbers.
                var image = new byte[] { 137, 80, 78, 71 };
                var document = (JObject)session.Ask("GetDocumentDetails", new { memberid = 1, docid = 3 });
                document["filename"] = "visa.png";
                document["filecontent"] = new JArray(image.Select(b => (int)b));
                session.Ask("ModifyDocument", document);

                Open(session, "Passport");
                // The Passport's attachment is a PDF, shown with its name, a description and its
                // page count.
                var screen = session.Tap("imagebutton: ViewDocumentIcon");
                Assert.StartsWith("page: ViewAttachmentPage", screen);
                Assert.Contains("label: samplepdf.pdf", screen);
                Assert.Contains("label: PDF document, ", screen);
                Assert.Contains("1 page(s)", screen);
                // BackArrow on the viewer returns to the details page in view mode.
                Assert.StartsWith("page: DocumentDetailsPage \"View Document\"", session.Tap("imagebutton: BackArrow"));

                session.Tap("imagebutton: BackArrow");
                // Back to the list and into China Crew Visa, which must be document 3 for visa.png
                // to show below.
                session.Tap("label: China Crew Visa");
                screen = session.Tap("imagebutton: ViewDocumentIcon");
                Assert.Contains("label: visa.png", screen);
                // The viewer is pushed modally, so its view model is taken from the top of the
                // modal stack; it must recognise the image and carry the exact bytes.
                var view = (ViewAttachmentPageViewModel)Application.Current.MainPage.Navigation.ModalStack.Last().BindingContext;
                Assert.True(view.IsImageAttachment);
                Assert.NotNull(view.PhotoAttachmentImageSource);
                Assert.Equal(image, view.Attachment.FileContent);
                Assert.StartsWith("page: DocumentDetailsPage", session.Tap("imagebutton: BackArrow"));

                // An attachment the server can no longer give: an empty page, no loading overlay left.
                session.Ask("DeleteDocument", new { memberid = 1, docid = 3 });
                // Document 3 is deleted on the server while its details page is still open, so the
                // viewer's fetch finds nothing.
                screen = session.Tap("imagebutton: ViewDocumentIcon");
                Assert.StartsWith("page: ViewAttachmentPage", screen);
                Assert.DoesNotContain("crash:", screen);
                Assert.DoesNotContain("loading:", screen);
            }
        }

        [Fact]
        public void SwitchingRemindersOnAsksForTheirDatesWhichAreSavedAndShownInViewMode()
        {
            using (var session = AppSession.Start())
            {
                Open(session, "Schengen Visa");
                // With reminders off, the view page shows Not Applicable in their place.
                Assert.Contains("label: Not Applicable", session.Phone.Screen);
                session.Tap("imagebutton: EditIcon");
                // An issuer is chosen through search before saving, since the validation test
                // shows that Issued By is required.
                session.Type("entry: (Search)", "C");
                session.Tap("row: Consulate General, Paris");
                // Tapping Reminder turns reminders on and adds two more date pickers, the third
                // and fourth on screen; the first reminder is marked required.
                Assert.Contains("label: 1st Reminder*", session.Tap("label: Reminder"));
                // Picked on a phone set to Arabic (Saudi Arabia), whose calendar and AM designator differ.
                var culture = CultureInfo.DefaultThreadCurrentCulture;
                // DefaultThreadCurrentCulture is changed only around this one pick and restored in
                // finally, so the later picks and other tests run in the usual culture.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ar-SA");
                try
                {
                    Assert.DoesNotContain("crash:", Date(session, 3, "2021-03-01"));
                }
                finally
                {
                    CultureInfo.DefaultThreadCurrentCulture = culture;
                }
                // The third picker is saved as firstalertdate and the fourth as highalertdate, as
                // the server checks below show.
                Date(session, 3, "2021-03-02");
                Date(session, 4, "2021-04-02");
                Assert.Contains("alert: Success: Document Updated", session.Tap("button: SAVE"));

                var screen = session.Do("answer OK");
                // View mode shows both reminders in the same day, short month, year form as the
                // list.
                Assert.Contains("label: 02 Mar 2021", screen);
                Assert.Contains("label: 02 Apr 2021", screen);
                var saved = Server(session, "Schengen Visa");
                Assert.Equal(new DateTime(2021, 3, 2), (DateTime)saved["firstalertdate"]);
                Assert.Equal(new DateTime(2021, 4, 2), (DateTime)saved["highalertdate"]);
            }
        }

        [Fact]
        public void SaveNeedsTitleNumberDatesAndPlaceWithTemplateOneExpiryAfterIssueAndTheFirstReminderWhenOn()
        {
            using (var session = AppSession.Start())
            {
                Open(session);
                session.Tap("imagebutton: AddIcon");
                // Every required field is reported in one alert; First Alert Date is not among
                // them while reminders are off.
                var alert = Alert(session.Tap("button: SAVE"));
                foreach (var rule in new[] { "Document Title field", "Document Number field", "Issue Date field", "Expiry Date field", "Place Of Issue field", "Issued By" })
                    Assert.Contains(rule, alert);
                Assert.DoesNotContain("First Alert Date", alert);
                session.Do("answer OK");

                // The expiry is set a year before the issue date.
                Fill(session, "Bad Visa", "2024-01-01", "2023-01-01");
                alert = Alert(session.Tap("button: SAVE"));
                // With all required fields filled, the date order is the only complaint.
                Assert.Contains("Expiry Date must be greater than Issue date", alert);
                Assert.DoesNotContain("required", alert);
                session.Do("answer OK");

                // The expiry is set equal to the issue date and the alert that follows is
                // dismissed; the next save no longer reports the date order, so equal dates pass.
                Date(session, 2, "2024-01-01");
                session.Do("answer OK");
                // Turning reminders on makes the first reminder date required.
                session.Tap("label: Reminder");
                alert = Alert(session.Tap("button: SAVE"));
                Assert.Contains("The First Alert Date field is required", alert);
                Assert.DoesNotContain("Expiry Date must", alert);
                session.Do("answer OK");
                // None of the refused saves reached the server.
                Assert.Null(Server(session, "Bad Visa"));
            }
        }
    }
}
