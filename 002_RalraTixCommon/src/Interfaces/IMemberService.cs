/*
 * Declares asynchronous member operations, most keyed by an int member id: reading profile, plan,
 * status, photo and summary data, logging in, starting a session, and changing or deleting profile
 * sections.
 */
using RalraTix.Common.Models;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using Credentials = Xamariners.Core.Shared.Model.Internal.Credentials;

namespace RalraTix.Common.Interfaces
{
    public interface IMemberService
    {
        Task<ServiceResponse<Subscription>> GetPlanDescription(int memberId);
        Task<ServiceResponse<MemberProfile>> GetProfile(int memberId);
        Task<ServiceResponse<ProfileStatus>> GetProfileCompleteness(int memberId);
        Task<ServiceResponse<byte[]>> GetProfilePhoto(int memberId);
        Task<ServiceResponse<string>> GetSeaTimeSummary(int memberId);
        Task<ServiceResponse<UserStatus>> GetMemberStatus(int memberId);
        /// <summary>
        /// Credentials here is the aliased Xamariners type, the same type
        /// ILocalAuthenticationManager takes for sign-in.
        /// </summary>
        Task<ServiceResponse<Member>> MemberLogin(Credentials credentials);
        /// <summary>
        /// Unlike ILocalAuthenticationManager.StartSession, which returns a bool, this returns a
        /// string inside its response.
        /// </summary>
        Task<ServiceResponse<string>> StartSession();
        Task<ServiceResponse<bool>> UpdateMemberAction(int memberId, int alertId);
        Task<ServiceResponse<bool>> UpdateMemberStatus(int memberId, int statusId);
        Task<ServiceResponse<bool>> ModifyProfileBasic(Member member);
        Task<ServiceResponse<bool>> ModifyProfileNextOfKin(NextOfKin nextOfKin);
        Task<ServiceResponse<bool>> ModifyProfileEducation(Education education);
        Task<ServiceResponse<bool>> ModifyProfileContact(Member member);
        Task<ServiceResponse<bool>> DeleteEducation(int memberId, int educationId);
    }
}
