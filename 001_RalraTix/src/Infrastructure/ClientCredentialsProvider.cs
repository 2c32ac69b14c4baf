/*
 * Keeps the username, password and member id directly on the shared client state's member and
 * stores only the auth token itself. Roles come from that member's single UserRole.
 */
using System;
using System.Collections.Generic;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Common.Model;
using Xamariners.Core.Shared.Helpers;
using Xamariners.Core.Shared.Service.Interface.Providers;
using RalraTix.Common.Interfaces;
using Xamariners.Core.Shared.Model.Interface;

namespace RalraTix.Infrastructure
{
    public class ClientCredentialsProvider : ICredentialsProvider
    {
        private readonly IRalraTixClientState _state;

        public ClientCredentialsProvider(IRalraTixClientState state)
        {
            _state = state;
            // Creating an empty member here lets the pass-through properties below run without
            // null checks, as long as nothing later sets Member back to null.
            if (_state.Member == null)
            {
                _state.Member = new Xamariners.Core.Shared.Model.MemberBase();
            }
        }
        
        public AuthToken AuthToken { get; set; }
        public string Password { get { return _state.Member.Password; } set { _state.Member.Password = value; } }
        public string Username { get { return _state.Member.Username; } set { _state.Member.Username = value; } }

        public IEnumerable<UserRole> GetRoles()
        {
            // Yields exactly one role, which GetRole hands to RoleHelper.
            yield return _state.Member.UserRole;
        }

        public Guid MemberID { get { return _state.Member.Id; } set { _state.Member.Id = value; } }
        public UserRole GetRole()
        {
            return RoleHelper.GetRole(GetRoles());
        }
    }
}
