/*
 * Fetches an event summary for one member by posting a payload to the injected IWebApiRestClient
 * under the GetEventSummary name. It returns the client's ContentList<Event> response unchanged,
 * failures included.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class EventService : IEventService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public EventService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }

        #region IEventService Members

        public async Task<ServiceResponse<ContentList<Event>>> GetEventSummary(int memberId)
        {
            // Uses the same request shape as the list calls elsewhere: sortorder sent as null and
            // memberid nested inside criteria.
            var data = new Dictionary<string, object> { { "sortorder", null },
                                                          { "criteria", new Dictionary<string, object>{
                                                                          { "memberid", memberId } } } };

            var serviceResponse = await _webApiRestClient.PostAsync<ContentList<Event>>(data, "GetEventSummary");
            return serviceResponse;
        }

        #endregion IEventService Members
    }
}
