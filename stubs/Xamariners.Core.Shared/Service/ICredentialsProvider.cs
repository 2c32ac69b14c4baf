// Stand-in for Xamariners.Core.Shared: Service.Interface.Providers.ICredentialsProvider.
using System;
using System.Collections.Generic;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Common.Model;

namespace Xamariners.Core.Shared.Service.Interface.Providers
{
    /// <summary>
    /// Declares the signed-in member's credentials and role lookups.
    /// </summary>
    public interface ICredentialsProvider
    {
        AuthToken AuthToken { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        Guid MemberID { get; set; }

        IEnumerable<UserRole> GetRoles();
        UserRole GetRole();
    }
}
