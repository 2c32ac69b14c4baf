/*
 * Wraps assignment operations as posts through one injected IWebApiRestClient, each sending a
 * payload along with the operation's name. Read calls return the client's typed response
 * unchanged. Add, modify and delete reduce a string reply to a bool response: a failed response is
 * converted with its error kept, and a successful one gives true only when it carries data.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class AssignmentService : IAssignmentService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public AssignmentService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }

        public async Task<ServiceResponse<List<Assignment>>> GetAssignmentList(int memberId)
        {
            // The list request nests the member filter under a criteria dictionary and sends
            // sortorder as an explicit null, so both keys are always in the payload.
            var data = new Dictionary<string, object> { { "sortorder", null },
                                                          { "criteria", new Dictionary<string, object>{
                                                                          { "memberid", memberId } } } };

            var serviceResponse = await _webApiRestClient.PostAsync<List<Assignment>>(data, "GetAssignmentList");
            return serviceResponse;
        }

        public async Task<ServiceResponse<Assignment>> GetAssignmentDetails(int assignmentId, int assignmentType)
        {
            var data = new Dictionary<string, object> { 
                                                        { "assignmenttype", assignmentType },
                                                        { "assignmentid", assignmentId } };

            var serviceResponse = await _webApiRestClient.PostAsync<Assignment>(data, "GetAssignmentDetails");
            return serviceResponse;
        }

        public async Task<ServiceResponse<bool>> ModifyAssignment(Assignment assignment)
        {
            // On failure the original error is carried into the bool response, as in the other
            // change calls.
            var serviceResponse = await _webApiRestClient.PostAsync<Assignment, string>(assignment, "ModifyAssignment");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            // Any non-null string reply, even an empty one, gives true; a successful call with no
            // data gives false, so false does not by itself mean the call failed.
            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<bool>> DeleteAssignment(int memberId, int assignmentId, int assignmentType)
        {
            // Delete sends the member, assignment id and type as flat keys, without the criteria
            // wrapper the list call uses, and reduces the reply to a bool as ModifyAssignment
            // does.
            var data = new Dictionary<string, object> { { "memberid", memberId },
                                                          { "assignmentid",assignmentId },
                                                          { "assignmenttype", assignmentType } };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(data, "DeleteAssignment");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<bool>> AddAssignment(Assignment assignment)
        {
            // Sends the whole Assignment object as the body, as ModifyAssignment does; only the
            // operation name differs.
            var serviceResponse = await _webApiRestClient.PostAsync<Assignment, string>(assignment, "AddAssignment");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }
    }
}
