// Stand-in for Xamariners.Core.Shared: Common.Model types.
using System;

namespace Xamariners.Core.Shared.Common.Model
{
    public class AuthToken
    {
        public string AccessToken { get; set; }
        public DateTime IssuedAt { get; set; }
        public string TokenType { get; set; }
    }

    public class PushNotification
    {
    }
}
