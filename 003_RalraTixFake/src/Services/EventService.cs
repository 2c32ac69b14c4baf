/*
 * Builds an event summary from the in-memory FakeEventData list. memberId is ignored, so all
 * members share one list, and Total is its count when the summary is built.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using static Xamariners.Core.Shared.Common.Helpers.MiscHelpers;

namespace RalraTix.Fake.Services
{
    public class EventService : IEventService
    {
        public async Task<ServiceResponse<ContentList<Event>>> GetEventSummary(int memberId)
        {
            return new ContentList<Event>()
            {
                Summary = FakeEventData.Events,
                Total = FakeEventData.Events.Count
            }.AsServiceResponse();
        }
    }
}
