/*
 * Builds an announcement summary from the in-memory FakeAnnouncementData list. It ignores
 * locationId, so every location gets the same announcements, and Total is the list's count when
 * the summary is built.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using static Xamariners.Core.Shared.Common.Helpers.MiscHelpers;

namespace RalraTix.Fake.Services
{
    public class AnnouncementService : IAnnouncementService
    {
        public async Task<ServiceResponse<ContentList<Announcement>>> GetAnnouncementSummary(int locationId)
        {
            return new ContentList<Announcement>()
            {
                Summary = FakeAnnouncementData.Announcements,
                Total = FakeAnnouncementData.Announcements.Count
            }.AsServiceResponse();
        }
    }
}
