// Stand-in for Xamariners.Core.Shared: the enums of Common.Enum and Common.Logger.
namespace Xamariners.Core.Shared.Common.Enum
{
    /// <summary>
    /// Anonymous is 0, so a new member has no role until one is given.
    /// </summary>
    public enum UserRole
    {
        Anonymous = 0,
        User = 1
    }

    public enum ObjectType
    {
        None = 0,
        Member = 1
    }

    /// <summary>
    /// None is 0, so a response that never had an error set reads as OK.
    /// </summary>
    public enum ServiceErrorType
    {
        None = 0,
        Error = 1,
        AuthenticationException = 2
    }
}

namespace Xamariners.Core.Shared.Common.Logger
{
    /// <summary>
    /// Exception is first, so it is the type of a log call that names none.
    /// </summary>
    public enum LogType
    {
        Exception = 0,
        Error = 1,
        ERROR = 2,
        UIError = 3
    }
}
