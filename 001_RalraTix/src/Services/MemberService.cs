/*
 * Wraps a remote member API. Each public method builds a name-to-value parameter set (or, for
 * education, a list body), posts it through the shared rest client to a named action, and either
 * returns the ServiceResponse as is or adapts it to another type. StartSession and MemberLogin are
 * the only methods that change state here. On an OK reply with a non-empty Message, they store
 * that Message as the access token in the credentials provider, tagged Anonymous or Authenticated.
 * The update and delete calls turn a string reply into a bool: true when the reply carries data,
 * false when it does not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using Plugin.DeviceInfo.Abstractions;
using Xamariners.Core.Shared.Common.Helpers;
using Xamariners.Core.Shared.Common.Model;
using Xamariners.Core.Shared.Model.Internal;
using Xamariners.Core.Shared.Service.Interface.Providers;
using PCLAppConfig;
using RalraTix.Common.Enums;

namespace RalraTix.Services
{
    /// <summary>
    /// Holds no per-call state of its own. The only state any method changes is the AuthToken on
    /// the injected credentials provider.
    /// </summary>
    public class MemberService : IMemberService
    {
        /// <summary>
        /// Shared by every method. The second argument of each PostAsync call names the server
        /// action, such as "StartSession" or "GetProfile".
        /// </summary>
        private readonly IWebApiRestClient _webApiRestClient;
        /// <summary>
        /// Used only by MemberLogin, to transform the password before it leaves the device.
        /// </summary>
        private readonly IMD5Cryptor _md5Cryptor;
        /// <summary>
        /// Written by StartSession and MemberLogin and never read in this class.
        /// </summary>
        private readonly ICredentialsProvider _credentialsProvider;
        /// <summary>
        /// Supplies the network id and the generated app id that StartSession sends.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// Only stores the four dependencies and checks none of them for null, so a null argument
        /// shows up only when a method first uses it.
        /// </summary>
        public MemberService(IWebApiRestClient webApiRestClient, ICredentialsProvider credentialsProvider, IMD5Cryptor md5Cryptor, IDeviceInfo deviceInfo)
        {
            _webApiRestClient = webApiRestClient;
            _credentialsProvider = credentialsProvider;
            _md5Cryptor = md5Cryptor;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Requests an anonymous session. On success, keeps the returned Message as the current
        /// token, so StartSession normally comes before member-specific calls that depend on the
        /// provider's token.
        /// </summary>
        public async Task<ServiceResponse<string>> StartSession()
        {
            // A new Guid is made on every call, so two calls never send the same sessionid.
            // int.Parse throws if the "api.logintype" setting is absent or not a whole number,
            // before any request is sent.
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"sessionid", Guid.NewGuid()},
                                      {"domain", ConfigurationManager.AppSettings["api.domain"]},
                                      {"networkid", _deviceInfo.Id},
                                      {"device", _deviceInfo.GenerateAppId()},
                                      {"logintype", int.Parse( ConfigurationManager.AppSettings["api.logintype"])},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "StartSession");

            // The token is replaced only when the reply is OK and Message is non-empty. Otherwise
            // the provider keeps whatever token it held before.
            if (serviceResponse.IsOK())
            {
                if (!string.IsNullOrEmpty(serviceResponse.Message))
                {
                    // IssuedAt is the current time in UTC. TokenType is the enum name as text,
                    // here "Anonymous".
                    var authToken = new AuthToken()
                    {
                        AccessToken = serviceResponse.Message,
                        IssuedAt = DateTime.Now.ToUniversalTime(),
                        TokenType = AccessTokenType.Anonymous.ToString()
                    };
                    // Overwrites any earlier token, including an authenticated one from
                    // MemberLogin.
                    _credentialsProvider.AuthToken = authToken;
                }
            }

            // The response is returned unchanged in every branch, so the caller can still read
            // Message and the status.
            return serviceResponse;
        }

        /// <summary>
        /// Logs a member in with a username and a transformed password. On success, upgrades the
        /// stored token to an authenticated one.
        /// </summary>
        public async Task<ServiceResponse<Member>> MemberLogin(Credentials credentials)
        {
            // Only the output of the md5 cryptor is sent, never the plain password.
            var passwordHash = _md5Cryptor.Encrypt(credentials.Password);

            var queryParams = new Dictionary<string, object>
                                  {
                                      {"username", credentials.Username},
                                      {"password", passwordHash},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<Member>(queryParams, "MemberLogin");

            if (serviceResponse.IsOK())
            {
                // Stricter than StartSession: an OK reply with a token but no Member data leaves
                // the credentials untouched.
                if (!string.IsNullOrEmpty(serviceResponse.Message) && serviceResponse.GetData() != null)
                {
                    // Same token shape as in StartSession, but tagged with the "Authenticated"
                    // type name.
                    var authToken = new AuthToken()
                    {
                        AccessToken = serviceResponse.Message,
                        IssuedAt = DateTime.Now.ToUniversalTime(),
                        TokenType = AccessTokenType.Authenticated.ToString()
                    };
                    _credentialsProvider.AuthToken = authToken;
                }
            }

            return serviceResponse;
        }

        /// <summary>
        /// Pure pass-through: sends only the member id and returns the byte[] response without
        /// inspecting it.
        /// </summary>
        public async Task<ServiceResponse<byte[]>> GetProfilePhoto(int memberId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<byte[]>(queryParams, "GetProfilePhoto");

            return serviceResponse;
        }

        /// <summary>
        /// Pass-through fetch of the member's profile keyed by memberid.
        /// </summary>
        public async Task<ServiceResponse<MemberProfile>> GetProfile(int memberId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<MemberProfile>(queryParams, "GetProfile");

            return serviceResponse;
        }

        /// <summary>
        /// Posts the new status id. Failures are converted to a bool-typed response with
        /// ToServiceResponse; success is reduced to whether any data came back.
        /// </summary>
        public async Task<ServiceResponse<bool>> UpdateMemberStatus(int memberId, int statusId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                      {"statusid", statusId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "UpdateMemberStatus");

            // On failure the string response is converted to ServiceResponse<bool> rather than
            // returned as is, because the return types differ.
            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            // For example, an OK reply with data "1" yields true, while an OK reply with null data
            // yields a response carrying false.
            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }

        /// <summary>
        /// Marks a reminder action for the member. alertId is sent as "reminderid", with "mode"
        /// fixed at 0 and "status" sent as the string "true", not a bool.
        /// </summary>
        public async Task<ServiceResponse<bool>> UpdateMemberAction(int memberId, int alertId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                      {"mode", 0},
                                      {"reminderid", alertId},
                                      {"status", "true"},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "UpdateMemberAction");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }

        /// <summary>
        /// Pass-through. The summary comes back as a plain string, not a structured type.
        /// </summary>
        public async Task<ServiceResponse<string>> GetSeaTimeSummary(int memberId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "GetSeaTimeSummary");

            return serviceResponse;
        }

        /// <summary>
        /// The server answers with a list of statuses, but this method exposes only a single one.
        /// </summary>
        public async Task<ServiceResponse<UserStatus>> GetMemberStatus(int memberId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<List<UserStatus>>(queryParams, "GetMemberStatus");

            // A failed list response is converted to the single-status type before returning.
            if (!serviceResponse.IsOK())
            {
                return serviceResponse.ToServiceResponse<List<UserStatus>, UserStatus>("");
            }

            // For example, a list of two statuses yields the first. An empty list makes
            // FirstOrDefault return null, which is then wrapped as the response data.
            return serviceResponse.GetData().FirstOrDefault().AsServiceResponse();
        }

        /// <summary>
        /// Pass-through fetch of the member's plan as a Subscription.
        /// </summary>
        public async Task<ServiceResponse<Subscription>> GetPlanDescription(int memberId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<Subscription>(queryParams, "GetPlanDescription");

            return serviceResponse;
        }

        /// <summary>
        /// Pass-through fetch of the member's profile completeness as a ProfileStatus.
        /// </summary>
        public async Task<ServiceResponse<ProfileStatus>> GetProfileCompleteness(int memberId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<ProfileStatus>(queryParams, "GetProfileCompleteness");

            return serviceResponse;
        }

        /// <summary>
        /// Sends the basic profile fields of the given Member and reduces the reply to a bool in
        /// the same way as UpdateMemberStatus.
        /// </summary>
        public async Task<ServiceResponse<bool>> ModifyProfileBasic(Member member)
        {
            // Photo bytes are sent as an int array, so bytes {0xFF, 0x01} go out as {255, 1}.
            // Photo must be non-null, because Select runs on it while the dictionary is built.
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", member.MemberId},
                                      {"firstname", member.FirstName},
                                      {"middlename", member.MiddleName},
                                      {"lastname", member.LastName},
                                      {"nickname", member.Nickname},
                                      {"primarycontact", member.PrimaryContact},
                                      {"genderid", member.GenderId},
                                      {"maritalstatusid", member.MaritalStatusId},
                                      {"dateofbirth", member.DateOfBirth},
                                      {"citizenshipid", member.CitizenshipId},
                                      {"photo", member.Photo.Select(b => (int)b).ToArray()},
                                      {"placeofbirth", member.PlaceOfBirth},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "ModifyProfileBasic");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }

        /// <summary>
        /// Sends only the contact and address fields plus memberid. Fields not listed here are not
        /// part of this request.
        /// </summary>
        public async Task<ServiceResponse<bool>> ModifyProfileContact(Member member)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", member.MemberId},
                                      {"secondarycontact", member.SecondaryContact},
                                      {"email2", member.Email2},
                                      {"residentaddress1", member.ResidentAddress1},
                                      {"residentaddress2", member.ResidentAddress2},
                                      {"residentaddress3", member.ResidentAddress3},
                                      {"residentcity", member.ResidentCity},
                                      {"residentzipcode", member.ResidentZipCode},
                                      {"residentcountryid", member.ResidentCountryId},
                                      {"languages", member.Languages},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "ModifyProfileContact");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }

        /// <summary>
        /// Unlike the other methods, sends its data as a request body through the two-type-argument
        /// PostAsync overload, not as a parameter dictionary.
        /// </summary>
        public async Task<ServiceResponse<bool>> ModifyProfileEducation(Education education)
        {
            // The single Education is wrapped in a one-element list because the action is posted
            // with a List<Education> body.
            var educationList = new List<Education>(){education};
            var serviceResponse = await _webApiRestClient.PostAsync<List<Education>, string>(educationList, "ModifyProfileEducation");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }

        /// <summary>
        /// Identifies the record by both memberid and educationid. The bool result follows the same
        /// data-present rule as the other updates.
        /// </summary>
        public async Task<ServiceResponse<bool>> DeleteEducation(int memberId, int educationId)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", memberId},
                                      {"educationid", educationId},
                                  };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "DeleteEducation");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }

        /// <summary>
        /// The memberid comes from the NextOfKin object itself rather than from a separate
        /// argument, so it must be set on the object by the caller.
        /// </summary>
        public async Task<ServiceResponse<bool>> ModifyProfileNextOfKin(NextOfKin nextOfKin)
        {
            var queryParams = new Dictionary<string, object>
                                  {
                                      {"memberid", nextOfKin.MemberId},
                                      {"nextofkinid", nextOfKin.NextOfKinId},
                                      {"fullname", nextOfKin.Fullname},
                                      {"telephone", nextOfKin.Telephone},
                                      {"email", nextOfKin.Email},
                                      {"address1", nextOfKin.Address1},
                                      {"address2", nextOfKin.Address2},
                                      {"address3", nextOfKin.Address3},
                                      {"city", nextOfKin.City},
                                      {"countryid", nextOfKin.CountryId},
                                      {"zipcode", nextOfKin.ZipCode},
                                      {"relationship", nextOfKin.Relationship},
                                  };

            // Posted under the "ModifyProfileNextOfKin" action. The reply is reduced to a bool
            // exactly as in ModifyProfileBasic.
            var serviceResponse = await _webApiRestClient.PostAsync<string>(queryParams, "ModifyProfileNextOfKin");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>("");

            return serviceResponse.GetData() != null ? true.AsServiceResponse() : false.AsServiceResponse();
        }
    }
}
