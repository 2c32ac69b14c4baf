/*
 * Keeps sample assignments in the shared FakeAssignmentData list and changes that list in place.
 * Each change stays visible to later calls on any AssignmentService instance. Every result is
 * wrapped as a service response, and every write reports true.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using static Xamariners.Core.Shared.Common.Helpers.MiscHelpers;

namespace RalraTix.Fake.Services
{
    public class AssignmentService : IAssignmentService
    {
        public async Task<ServiceResponse<bool>> AddAssignment(Assignment assignment)
        {
            FakeAssignmentData.Assignments.Add(assignment);
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<bool>> DeleteAssignment(int memberId, int assignmentId, int assignmentType)
        {
            // Matches on AssignmentId only, and memberId and assignmentType are unused. With no
            // match, FirstOrDefault gives null, Remove finds nothing, and the call still returns
            // true.
            var itemToRemove = FakeAssignmentData.Assignments.FirstOrDefault(x => x.AssignmentId == assignmentId);
            FakeAssignmentData.Assignments.Remove(itemToRemove);
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<Assignment>> GetAssignmentDetails(int assignmentId, int assignmentType)
        {
            // Both id and type must match. With no match, a null assignment is wrapped in the
            // response.
            return FakeAssignmentData.Assignments
                .FirstOrDefault(x => x.AssignmentId == assignmentId
                && x.AssignmentType == assignmentType).AsServiceResponse();
        }

        public async Task<ServiceResponse<List<Assignment>>> GetAssignmentList(int memberId)
        {
            return FakeAssignmentData.Assignments.AsServiceResponse();
        }

        public async Task<ServiceResponse<bool>> ModifyAssignment(Assignment assignment)
        {
            // Modify is a remove followed by an add, so the updated item moves to the end of the
            // list. An unknown id simply adds the assignment.
            var itemToRemove = FakeAssignmentData.Assignments.FirstOrDefault(x => x.AssignmentId == assignment.AssignmentId);
            FakeAssignmentData.Assignments.Remove(itemToRemove);
            return await this.AddAssignment(assignment);
        }
  }
}
