// Stand-in for Xamariners.Core.Shared: Configuration.Constants.
using System;

namespace Xamariners.Core.Shared.Configuration.Constants
{
    public static class Constant
    {
        /// <summary>
        /// Id of the anonymous member, the one in place after sign-out.
        /// </summary>
        public static readonly Guid ANONYMOUS_ID = Guid.Empty;
    }
}
