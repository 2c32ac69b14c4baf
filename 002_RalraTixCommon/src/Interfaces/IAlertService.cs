/*
 * Contract that fetches a member's alerts as a service response wrapping a content list.
 */
#region

using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Common.Interfaces
{
    public interface IAlertService
    {
        #region Public Methods and Operators

        Task<ServiceResponse<ContentList<Alert>>> GetAlertSummary(int memberId);

        #endregion
    }
}
