/*
 * Contract that fetches the announcements for a location id as a service response wrapping a
 * content list.
 */
#region

using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using RalraTix.Common.Models;

#endregion

namespace RalraTix.Common.Interfaces
{
    public interface IAnnouncementService
    {
        #region Public Methods and Operators

        Task<ServiceResponse<ContentList<Announcement>>> GetAnnouncementSummary(int locationId);

        #endregion
    }
}
