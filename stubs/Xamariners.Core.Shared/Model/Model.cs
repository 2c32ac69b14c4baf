// Stand-in for Xamariners.Core.Shared: the member, credential and enum types of Model.*.
using System;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Model.Interface;

namespace Xamariners.Core.Shared.Model
{
    public class MemberBase : IMember
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public UserRole UserRole { get; set; }
    }
}

namespace Xamariners.Core.Shared.Model.Interface
{
    public interface IMember
    {
        Guid Id { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        UserRole UserRole { get; set; }
    }
}

namespace Xamariners.Core.Shared.Model.Internal
{
    public class Credentials
    {
        public Credentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; set; }
        public string Password { get; set; }
    }
}

namespace Xamariners.Core.Shared.Model.Enums
{
    // No caller names a member of these three; their default value is all the app uses.
    public enum AuthenticationProvider
    {
    }

    public enum DeviceType
    {
    }

    public enum AppStatus
    {
    }
}
