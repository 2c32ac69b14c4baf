/*
 * Answers member requests from in-memory data rather than a remote call. Lookups search static
 * lists in the Fake data classes, edits swap entries in those same lists, and the other methods
 * return fixed or generated values. StartSession and MemberLogin each store a new GUID token on
 * the injected credentials provider, replacing whatever it held, so the later of the two calls
 * decides whether the stored token is anonymous or authenticated. Because the lists are static,
 * changes made here are seen by any code that reads them later in the process. No method awaits
 * anything, so each completes synchronously.
 */
using RalraTix.Fake.Data;
using RalraTix.Fake.Helper;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Model.Internal;
using Xamariners.Core.Shared.Common.Helpers;
using RalraTix.Common.Enums;
using Xamariners.Core.Shared.Common.Model;
using Xamariners.Core.Shared.Service.Interface.Providers;
using System.Linq;

namespace RalraTix.Fake.Services
{
    public class MemberService : IMemberService
    {
        /// <summary>
        /// Only written, by StartSession and MemberLogin; nothing in this class reads the token
        /// back.
        /// </summary>
        private readonly ICredentialsProvider _credentialsProvider;

        public MemberService(ICredentialsProvider credentialsProvider)
        {
            _credentialsProvider = credentialsProvider;
        }

        public async Task<ServiceResponse<string>> StartSession()
        {
            // The issue time is taken as local time and then converted to UTC.
            var authToken = new AuthToken
            {
                AccessToken = System.Guid.NewGuid().ToString(),
                IssuedAt = System.DateTime.Now.ToUniversalTime(),
                TokenType = AccessTokenType.Anonymous.ToString()
            };
            _credentialsProvider.AuthToken = authToken;
            return MiscHelpers.AsServiceResponse(authToken.AccessToken);
        }

        public async Task<ServiceResponse<Member>> MemberLogin(Credentials credentials)
        {
            var authToken = new AuthToken
            {
                AccessToken = System.Guid.NewGuid().ToString(),
                IssuedAt = System.DateTime.Now.ToUniversalTime(),
                TokenType = AccessTokenType.Authenticated.ToString()
            };
            // The token is stored before the lookup, so a login whose credentials match no member
            // still replaces the current token with an authenticated one.
            _credentialsProvider.AuthToken = authToken;
            // Username and password must both match exactly, using case-sensitive string equality;
            // with no match FirstOrDefault yields null, and that null is what gets wrapped in the
            // response.
            return MiscHelpers.AsServiceResponse(FakeMemberData.Members.FirstOrDefault(
            x => x.Username == credentials.Username && x.Password == credentials.Password));
        }

        public async Task<ServiceResponse<Subscription>> GetPlanDescription(int memberId)
        {
            return MiscHelpers.AsServiceResponse(new Subscription()
            {
                Plan = "MegaPlan"
            });
        }
        
        public async Task<ServiceResponse<MemberProfile>> GetProfile(int memberId)
        {
            // Returns the first profile whose nested Member carries this id, or null when none
            // does.
            return MiscHelpers.AsServiceResponse(FakeMemberProfileData.Members.FirstOrDefault(x=> x.Member.MemberId == memberId));
        }

        public async Task<ServiceResponse<ProfileStatus>> GetProfileCompleteness(int memberId)
        {
            var random = new System.Random();
            // The upper bound of Random.Next is exclusive, so Next(99, 100) yields 99 on every
            // call.
            return MiscHelpers.AsServiceResponse(new ProfileStatus
            {
                Completeness = random.Next(99,100)
            });
        }

        public async Task<ServiceResponse<byte[]>> GetProfilePhoto(int memberId)
        {
            return MiscHelpers.AsServiceResponse(ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Images.profile_photo.png"));
        }
        
        public async Task<ServiceResponse<string>> GetSeaTimeSummary(int memberId)
        {
            return MiscHelpers.AsServiceResponse("19,3");
        }
        
        public async Task<ServiceResponse<UserStatus>> GetMemberStatus(int memberId)
        {
            return MiscHelpers.AsServiceResponse(new UserStatus
            {
                Status = "Alive",
                StatusId = 1
            });
        }

        public async Task<ServiceResponse<bool>> UpdateMemberAction(int memberId, int alertId)
        {
            // Neither argument is used; every call reports success.
            return MiscHelpers.AsServiceResponse(true);
        }

        public async Task<ServiceResponse<bool>> UpdateMemberStatus(int memberId, int statusId)
        {
			// Only memberId is used to pick the member; statusId is ignored, and the status is
			// always set to the same fixed value with StatusId 2.
			var member = FakeMemberData.Members.FirstOrDefault(x=> x.MemberId == memberId);
            member.Status = new UserStatus
            {
                Status = "Sleepy",
                StatusId = 2
            };
            return MiscHelpers.AsServiceResponse(true);
        }

        public async Task<ServiceResponse<bool>> ModifyProfileBasic(Member member)
        {
            // Replaces rather than edits: the entry with the same id is removed and the passed
            // object is appended. The member therefore moves to the end of the list, and later
            // lookups return the caller's instance.
            var itemToRemove = FakeMemberData.Members.FirstOrDefault(x => x.MemberId == member.MemberId);
			FakeMemberData.Members.Remove(itemToRemove);
            FakeMemberData.Members.Add(member);
            return MiscHelpers.AsServiceResponse(true);
        }

        public async Task<ServiceResponse<bool>> ModifyProfileNextOfKin(NextOfKin nextOfKin)
        {
            // Same remove-then-append replacement as for members, keyed on NextOfKinId.
            var itemToRemove = FakeNextOfKinData.NextOfKins.FirstOrDefault(x => x.NextOfKinId == nextOfKin.NextOfKinId);

            FakeNextOfKinData.NextOfKins.Remove(itemToRemove);
            FakeNextOfKinData.NextOfKins.Add(nextOfKin);
            return MiscHelpers.AsServiceResponse(true);
        }

        public async Task<ServiceResponse<bool>> ModifyProfileEducation(Education education)
        {
            var itemToRemove = FakeEducationData.Educations.FirstOrDefault(x => x.EducationId == education.EducationId);

            FakeEducationData.Educations.Remove(itemToRemove);
            FakeEducationData.Educations.Add(education);
            return MiscHelpers.AsServiceResponse(true);
        }

        public async Task<ServiceResponse<bool>> DeleteEducation(int memberId, int educationId)
        {
            // memberId is not used; the education is found by educationId alone.
            var itemToRemove = FakeEducationData.Educations.FirstOrDefault(x => x.EducationId == educationId);

            FakeEducationData.Educations.Remove(itemToRemove);
            return MiscHelpers.AsServiceResponse(true);
        }

        public async Task<ServiceResponse<bool>> ModifyProfileContact(Member member)
        {
            // Identical to ModifyProfileBasic: the whole member object is replaced, not only its
            // contact fields.
            var itemToRemove = FakeMemberData.Members.FirstOrDefault(x => x.MemberId == member.MemberId);
            FakeMemberData.Members.Remove(itemToRemove);
            FakeMemberData.Members.Add(member);
            return MiscHelpers.AsServiceResponse(true);
        }
    }
}
