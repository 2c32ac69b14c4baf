/*
 * Declares one asynchronous call returning a member's event summary as a ContentList of Event.
 */
using RalraTix.Common.Models;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Common.Interfaces
{
    public interface IEventService
    {
        Task<ServiceResponse<ContentList<Event>>> GetEventSummary(int memberId);
    }
}
