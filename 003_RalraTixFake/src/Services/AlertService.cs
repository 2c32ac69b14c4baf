/*
 * Builds an alert summary from the in-memory FakeAlertData list. memberId is ignored, so every
 * member sees the same alerts, and Total is that list's count when the summary is built.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using static Xamariners.Core.Shared.Common.Helpers.MiscHelpers;

namespace RalraTix.Fake.Services
{
    public class AlertService : IAlertService
    {
        public async Task<ServiceResponse<ContentList<Alert>>> GetAlertSummary(int memberId)
        {
            // No await runs here, so the task is already complete when returned.
            return new ContentList<Alert>()
            {
                Summary = FakeAlertData.Alerts,
                Total = FakeAlertData.Alerts.Count
            }.AsServiceResponse();
        }
  }
}
