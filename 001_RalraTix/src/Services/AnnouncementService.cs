/*
 * Fetches the announcement summary for one location by posting a flat body with its location id to
 * the "GetAnnouncementSummary" action, and returns the web API client's response unchanged.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class AnnouncementService : IAnnouncementService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public AnnouncementService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }

        public async Task<ServiceResponse<ContentList<Announcement>>> GetAnnouncementSummary(int locationId)
        {
            // Unlike the alert request, the location id sits at the top level of the body, with no
            // criteria or sort entries.
            var data = new Dictionary<string, object>
            {
                { "locationid", locationId }
            };

            var result = await _webApiRestClient.PostAsync<ContentList<Announcement>>(data, "GetAnnouncementSummary");
            return result;
        }
    }
}
