/*
 * Extends the shared client state with session status, a session token, cached lookup lists and
 * member preferences.
 */
using RalraTix.Common.Models;
using System.Collections.Generic;
using Xamariners.Core.Shared.Common.Model;
using Xamariners.Core.Shared.Interface;

namespace RalraTix.Common.Interfaces
{
    public interface IRalraTixClientState : IClientState
    {
        bool IsSessionStarted { get; set; }
        AuthToken SessionToken { get; set; }
        List<Setting> Locations { get; set; }
        List<NextOfKin> NextOfKins { get; set; }
        List<Education> Educations { get; set; }
        MemberPreferences MemberPreferences { get; set; }

        /// <summary>
        /// Set receives another IRalraTixClientState; every property declared here is also
        /// settable.
        /// </summary>
        void Set(IRalraTixClientState state);
    }
}
