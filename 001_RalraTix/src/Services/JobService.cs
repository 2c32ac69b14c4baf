/*
 * Job service that receives the shared IWebApiRestClient through its constructor and stores it in
 * a read-only field.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Interfaces;

namespace RalraTix.Services
{
    public class JobService : IJobService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public JobService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }
    }
}
