using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Loader;
using System.Threading.Tasks;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using RalraTix.Fake.Services;
using Newtonsoft.Json;
using Xunit;

namespace RalraTix.Tests
{
    /// <summary>
    /// The fake services keep what the app adds, edits and deletes, as the web API would.
    /// </summary>
    public class FakeServicesTests
    {
        [Fact]
        public async Task DocumentChangesShowInTheNextList()
        {
            IDocumentService service = new DocumentService();

            await service.AddDocument(new Document { DocId = 901, MemberId = 1, DocTitle = "Seaman's Book" });
            Assert.Contains((await service.GetDocumentList(1)).GetData(), x => x.DocId == 901);

            await service.ModifyDocument(new Document { DocId = 901, MemberId = 1, DocTitle = "Seaman's Book (renewed)" });
            Assert.Equal("Seaman's Book (renewed)", (await service.GetDocumentList(1)).GetData().Single(x => x.DocId == 901).DocTitle);

            await service.DeleteDocument(1, 901);
            Assert.DoesNotContain((await service.GetDocumentList(1)).GetData(), x => x.DocId == 901);
        }

        [Fact]
        public async Task AssignmentChangesShowInTheNextList()
        {
            IAssignmentService service = new AssignmentService();

            await service.AddAssignment(new Assignment { AssignmentId = 901, Company = "Blue Anchor Lines", StartDate = new DateTime(2016, 1, 4), AssignmentType = 1 });
            Assert.Contains((await service.GetAssignmentList(1)).GetData(), x => x.AssignmentId == 901);

            await service.ModifyAssignment(new Assignment { AssignmentId = 901, Company = "Red Anchor Lines", StartDate = new DateTime(2016, 1, 4), AssignmentType = 1 });
            Assert.Equal("Red Anchor Lines", (await service.GetAssignmentList(1)).GetData().Single(x => x.AssignmentId == 901).Company);

            await service.DeleteAssignment(1, 901, 1);
            Assert.DoesNotContain((await service.GetAssignmentList(1)).GetData(), x => x.AssignmentId == 901);
        }

        [Fact]
        public void TheSampleAssignmentsLoadOnADeviceSetToAnotherLanguage()
        {
            // A fresh copy of the fake part, so its sample data is built in Arabic (Saudi Arabia).
            var context = new AssemblyLoadContext("fresh", true);
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                var data = context.LoadFromAssemblyPath(typeof(FakeAssignmentData).Assembly.Location).GetType(typeof(FakeAssignmentData).FullName);
                var assignments = (List<Assignment>)data.GetProperty(nameof(FakeAssignmentData.Assignments)).GetValue(null);
                Assert.Equal(new DateTime(2015, 7, 4), assignments[0].StartDate);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                context.Unload();
            }
        }
    }

    /// <summary>
    /// Issue 13: with services.fake on, the app runs on the fake services and needs no web API.
    /// </summary>
    [Collection("Phone")]
    public class FakeServicesSettingTests
    {
        [Fact]
        public void WithTheSettingOnTheAppLogsInAndListsWithoutAWebApi()
        {
            // The app changes the fake members it signs in with (sea time, completeness); the web API
            // stand-in of the other tests is seeded from the same lists, so they are put back after.
            var members = JsonConvert.SerializeObject(FakeMemberData.Members);
            try
            {
                using (var session = AppSession.Start(withApi: false, settings: new Dictionary<string, string> { { "services.fake", "true" } }))
                {
                    Assert.StartsWith("page: DashboardPage", session.LogInToDashboard());
                    Assert.Contains("label: Certificate of Competency", session.Tap("imagebutton: document_tabicon"));
                    Assert.Contains("label: Starlord Shipping Core", session.Tap("imagebutton: assignment_tabicon"));
                }
            }
            finally
            {
                FakeMemberData.Members.Clear();
                FakeMemberData.Members.AddRange(JsonConvert.DeserializeObject<List<Member>>(members));
            }
        }
    }
}
