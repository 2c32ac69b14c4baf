/*
 * Fetches the alert summary for one member by posting a request body to the "GetAlertSummary"
 * action through the injected web API client, and returns the client's service response as is.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class AlertService : IAlertService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public AlertService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }

        public async Task<ServiceResponse<ContentList<Alert>>> GetAlertSummary(int memberId)
        {
            // The body nests the member id inside a criteria dictionary and sends sortorder as an
            // explicit null entry instead of leaving it out.
            var data = new Dictionary<string, object>
            {
                { "sortorder", null },
                { "criteria", new Dictionary<string, object>
                    {
                        { "memberid", memberId }
                    }
                }
            };

            var result = await _webApiRestClient.PostAsync<ContentList<Alert>>(data, "GetAlertSummary");
            return result;
        }
    }
}
