/*
 * Contract for a client that posts to a web API, with a settable StatusCode and two POST overloads
 * returning a ServiceResponse that wraps a class-typed result.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Interfaces
{
    public interface IWebApiRestClient
    {
        int StatusCode { get; set; }

        /// <summary>
        /// When action is omitted, the compiler passes the calling member's name, so a call from a
        /// method named GetProfile sends the action "GetProfile".
        /// </summary>
        Task<ServiceResponse<TResult>> PostAsync<TResult>(Dictionary<string, object> parameters, [CallerMemberName] string action = null) where TResult : class;
        Task<ServiceResponse<TResult>> PostAsync<TBody, TResult>(TBody parameter, [CallerMemberName] string action = null) where TResult : class;
    }
}
