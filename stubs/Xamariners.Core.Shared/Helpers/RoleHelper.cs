// Stand-in for Xamariners.Core.Shared: Helpers.RoleHelper.
using System.Collections.Generic;
using System.Linq;
using Xamariners.Core.Shared.Common.Enum;

namespace Xamariners.Core.Shared.Helpers
{
    public static class RoleHelper
    {
        /// <summary>
        /// The highest of the roles, or Anonymous when there are none.
        /// </summary>
        public static UserRole GetRole(IEnumerable<UserRole> roles)
        {
            return roles.DefaultIfEmpty(UserRole.Anonymous).Max();
        }
    }
}
