/*
 * Signs a member in against the member service and fills the shared client state with the member's
 * profile, photo, status, completeness, sea time, preferences and continent lookups, then saves
 * the username and password to the Xamarin.Forms application properties. The credentials provider
 * is shared with the services: its token is cleared before each login or session call, and success
 * is judged by whether it holds a token afterwards. SignOut wipes the stored properties and resets
 * the state to an anonymous member. StartSession gets a session token in the same way. Failures
 * are logged rather than thrown, and the results are read back from the state's IsAuthenticated
 * and IsSessionStarted flags.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Helpers;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Common.Helpers;
using Xamariners.Core.Shared.Common.Logger;
using Xamariners.Core.Shared.Configuration.Constants;
using Xamariners.Core.Shared.Model.Enums;
using Xamariners.Core.Shared.Model.Internal;
using Xamariners.Core.Shared.Service.Interface.Providers;

namespace RalraTix.Services.Internal
{
    public class LocalAuthenticationManager : ILocalAuthenticationManager
    {
        /// <summary>
        /// Holds the username, password and auth token; SignIn and StartSession check its AuthToken
        /// after the service call to decide whether it succeeded.
        /// </summary>
        private readonly ICredentialsProvider _credentialsProvider;
        /// <summary>
        /// Client state that SignIn fills and SignOut resets; both SignIn and StartSession return
        /// flags read from it.
        /// </summary>
        private readonly IRalraTixClientState _state;
        private readonly IMemberService _memberService;
        private readonly ISettingService _settingService;

        private readonly RalraTix.Interfaces.ILogger _logger;

        public LocalAuthenticationManager(ICredentialsProvider credentialsProvider, IMemberService memberService, IRalraTixClientState state,
            ISettingService settingService, RalraTix.Interfaces.ILogger logger)
        {
            _credentialsProvider = credentialsProvider;
            _memberService = memberService;
            _state = state;
            _settingService = settingService;
            _logger = logger;
        }

        public async Task<bool> Register(Credentials credentials)
        {
            // The method is async, so this exception surfaces through the returned task rather
            // than at the call.
            throw new NotSupportedException();
        }

        public async Task<bool> SignIn(Credentials credentials, bool startUpdaters)
        {
            try
            {
                // A missing username or password returns false without touching the provider or
                // state. A null credentials object instead throws inside the try, is logged, and
                // the method returns the current IsAuthenticated.
                if (string.IsNullOrEmpty(credentials.Username) || string.IsNullOrEmpty(credentials.Password))
                    return false;

                // Clearing the token first stops a token left over from an earlier login from
                // passing the null check after MemberLogin.
                _credentialsProvider.AuthToken = null;
                _credentialsProvider.Username = credentials.Username;
                _credentialsProvider.Password = credentials.Password;

                var serviceResponse = await _memberService.MemberLogin(credentials);

                // The login fails if the response is null or not OK, if the provider still has no
                // token, or if there is no member data. For example, an OK response with a null
                // provider token still takes this branch.
                if (!(serviceResponse?.IsOK() ?? false) || _credentialsProvider.AuthToken == null || serviceResponse?.GetData() == null)
                {
                    _state.AuthToken = null;
                    _credentialsProvider.Username = null;
                    _credentialsProvider.Password = null;

                    // Authentication errors such as a bad password are not thrown, and neither is
                    // a null response, whose message reads as null. Any other error with a message
                    // is thrown here and then logged by the catch below.
                    if ((serviceResponse == null || serviceResponse.ServiceErrorType != ServiceErrorType.AuthenticationException) && !string.IsNullOrEmpty(serviceResponse?.ErrorMessage))
                        throw new Exception(serviceResponse?.ErrorMessage);
                }
                else
                {
                    var member = serviceResponse.GetData();
                    var memberId = member.MemberId;
                    // The token is copied to the state before the profile loads, so it stays set
                    // if a later step throws.
                    _state.AuthToken = _credentialsProvider.AuthToken;
                    _state.DataUpdateTargetType = ObjectType.Member;

                    // A failed profile call throws, which skips every remaining step and goes to
                    // the catch.
                    var memberProfile = await GetFullMemberProfile(member.MemberId);

                    // The member comes from the full profile, but its username, privacy flag and
                    // last-login date are taken from the login response.
                    _state.Member = memberProfile.Member;
                    _state.Member.Username = member.Username;

                    _state.NextOfKins = memberProfile.NextOfKinDetails;
                    _state.Educations = memberProfile.EducationDetails;

                    ((Member)_state.Member).IsPrivate = member.IsPrivate;
                    ((Member)_state.Member).LastLoggedInDate = member.LastLoggedInDate;
                    // The plain password is kept on the state member, and the role is always set
                    // to User.
                    _state.Member.Password = credentials.Password;
                    _state.Member.UserRole = UserRole.User;

                    // The bundled placeholder image is used when the call fails or returns no
                    // bytes.
                    var profilePhotoResponse = await _memberService.GetProfilePhoto(memberId);
                    if (profilePhotoResponse.IsOK() && profilePhotoResponse.GetData()?.Length > 0)
                        ((Member)_state.Member).Photo = profilePhotoResponse.GetData();
                    else
                        ((Member)_state.Member).Photo = ImageHelpers.ImageResourceToBytes("RalraTix.Resources.Images.Shared.empty_profile_photo.png");
                    
                    // Status and completeness failures are only logged, and sign-in carries on.
                    // Completeness becomes 0 when the call returns no data.
                    var statusResponse = await _memberService.GetMemberStatus(memberId);
                    if (statusResponse.IsOK())
                        ((Member)_state.Member).Status = statusResponse.GetData();
                    else
                        _logger.LogAction(new Exception(statusResponse.ErrorMessage), LogType.Exception);

                    var profileCompletenessResponse = await _memberService.GetProfileCompleteness(memberId);
                    if (profileCompletenessResponse.IsOK())
                        ((Member)_state.Member).Completeness = profileCompletenessResponse.GetData()?.Completeness ?? 0;
                    else
                        _logger.LogAction(new Exception(profileCompletenessResponse.ErrorMessage), LogType.Exception);
                    
                    // The summary string is parsed into an int array. A failed call or an empty
                    // string sets SeaTime to null.
                    var seaTimeResponse = await _memberService.GetSeaTimeSummary(memberId);
                    if (seaTimeResponse.IsOK() && !string.IsNullOrEmpty(seaTimeResponse.GetData()))
                    {
                        ((Member)_state.Member).SeaTime = StringHelpers.StringToIntList(seaTimeResponse.GetData()).ToArray();
                    }
                    else
                    {
                        ((Member)_state.Member).SeaTime = null;
                    }

                    // If preferences or the continent lookups fail to load, the error is logged
                    // and any earlier values in the state are left unchanged.
                    var memberPreferencesResponse = await _settingService.GetPreferences(memberId);
                    if (memberPreferencesResponse.IsOK())
                        _state.MemberPreferences = memberPreferencesResponse.GetData();
                    else
                        _logger.LogAction(new Exception(memberPreferencesResponse.ErrorMessage), LogType.Exception);

                    var settingsResponse = await _settingService.GetSettings(Common.Enums.LookupCategory.CONTINENTS);
                    if (settingsResponse.IsOK())
                        _state.Locations = settingsResponse.GetData();
                    else
                        _logger.LogAction(new Exception(settingsResponse.ErrorMessage), LogType.Exception);

                    if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(Common.Enums.AppProperty.Username.ToString()))
                    {
                        Xamarin.Forms.Application.Current.Properties.Remove(Common.Enums.AppProperty.Username.ToString());
                        Xamarin.Forms.Application.Current.Properties.Remove(Common.Enums.AppProperty.Password.ToString());
                    }                    

                    // The credentials are written as plain values and saved. An error while saving
                    // is logged by the catch, and the state filled above is kept.
                    Xamarin.Forms.Application.Current.Properties[Common.Enums.AppProperty.Username.ToString()] = credentials.Username;
                    Xamarin.Forms.Application.Current.Properties[Common.Enums.AppProperty.Password.ToString()] = credentials.Password;

                    await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                }
            }
            catch (Exception exception)
            {
                // Every failure ends here, so callers only see the boolean read from the state.
                _logger.LogAction(exception, LogType.Exception);
            }

            return _state.IsAuthenticated;
        }

        /// <summary>
        /// Unwraps the profile response. On failure it throws with the service's message, which
        /// stops SignIn.
        /// </summary>
        private async Task<MemberProfile> GetFullMemberProfile(int memberId)
        {
            var response = await _memberService.GetProfile(memberId);
            if (!response.IsOK())
                throw new Exception("Error getting full profile:" + response.ErrorMessage);

            return response.GetData();
        }

        public async Task<bool> SignIn(AuthenticationProvider provider)
        {
            throw new NotSupportedException();
        }

        public async Task<bool> SignOut()
        {
            // Every application property is cleared, not only the credentials. There is no catch
            // here, so a failed save faults the returned task before the state is reset.
            Xamarin.Forms.Application.Current.Properties.Clear();
            await Xamarin.Forms.Application.Current.SavePropertiesAsync();

            _state.Clear();            
            // The member is replaced with an anonymous placeholder rather than set to null.
            _state.Member = new Xamariners.Core.Shared.Model.MemberBase { Id = Constant.ANONYMOUS_ID };
            _state.AuthToken = null;
            _state.SessionToken = null;
            _credentialsProvider.AuthToken = null;

            return true;
        }

        public async Task<bool> StartSession()
        {
            try
            {
                // An anonymous session that has already started is reused without calling the
                // service. An authenticated member always asks for a new session.
                if (_state.IsSessionStarted && !_state.IsAuthenticated)
                    return true;

                var serviceResponse = await _memberService.StartSession();

                // This follows SignIn's rule without the data check. On failure it clears both
                // tokens and the stored credentials, and it throws only non-authentication errors
                // that have a message.
                if (!(serviceResponse?.IsOK() ?? false) || _credentialsProvider.AuthToken == null)
                {
                    _state.AuthToken = null;
                    _state.SessionToken = null;
                    _credentialsProvider.Username = null;
                    _credentialsProvider.Password = null;

                    if ((serviceResponse == null || serviceResponse.ServiceErrorType != ServiceErrorType.AuthenticationException) && !string.IsNullOrEmpty(serviceResponse?.ErrorMessage))
                        throw new Exception(serviceResponse.ErrorMessage);
                }
                else
                {
                    // The session token is whatever token the provider holds after StartSession.
                    _state.SessionToken = _credentialsProvider.AuthToken;
                }
            }
            catch (Exception exception)
            {
                _logger.LogAction(exception, LogType.Exception);
            }

            // An error caught above still returns the current IsSessionStarted flag.
            return _state.IsSessionStarted;
        }
    }
}
