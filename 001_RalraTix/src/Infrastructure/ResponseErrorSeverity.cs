/*
 * Five response error levels; no values are given, so Info is 0 and the last level is 4.
 */
namespace RalraTix.Infrastructure
{
    public enum ResponseErrorSeverity
    {
        Info,
        Warning,
        Error,
        Boom,
        InvalidCredentialsOrSessionExpired
    }
}
