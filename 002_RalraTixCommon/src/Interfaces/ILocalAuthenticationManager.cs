/*
 * Declares asynchronous session start, registration, sign-in and sign-out, each returning a bool.
 */
using System.Threading.Tasks;
using Xamariners.Core.Shared.Model.Enums;
using Xamariners.Core.Shared.Model.Internal;

namespace RalraTix.Common.Interfaces
{
    public interface ILocalAuthenticationManager
    {
        Task<bool> StartSession();
        Task<bool> Register(Credentials credentials);
        /// <summary>
        /// Only the credentials overload takes a startUpdaters flag; the provider overload does
        /// not.
        /// </summary>
        Task<bool> SignIn(Credentials credentials, bool startUpdaters);
        Task<bool> SignIn(AuthenticationProvider provider);
        Task<bool> SignOut();
    }
}
