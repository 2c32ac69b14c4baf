/*
 * Declares asynchronous create, read, update and delete operations for assignments, each wrapping
 * its result in a ServiceResponse.
 */
using RalraTix.Common.Models;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using System.Collections.Generic;

namespace RalraTix.Common.Interfaces
{
    public interface IAssignmentService
    {
        Task<ServiceResponse<bool>> AddAssignment(Assignment assignment);
        /// <summary>
        /// Deleting and fetching details both take an assignment type besides the id, so callers
        /// must supply both.
        /// </summary>
        Task<ServiceResponse<bool>> DeleteAssignment(int memberId, int assignmentId, int assignmentType);
        Task<ServiceResponse<Assignment>> GetAssignmentDetails(int assignmentId, int assignmentType);
        Task<ServiceResponse<List<Assignment>>> GetAssignmentList(int memberId);
        Task<ServiceResponse<bool>> ModifyAssignment(Assignment assignment);
    }
}
