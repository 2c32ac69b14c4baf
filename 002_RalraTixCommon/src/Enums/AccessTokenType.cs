/*
 * Two token kinds with fixed values: Anonymous is 0, Authenticated is 1.
 */
namespace RalraTix.Common.Enums
{
    public enum AccessTokenType
    {
        Anonymous = 0,
        Authenticated = 1,
    }
}
