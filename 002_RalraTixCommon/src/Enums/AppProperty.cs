/*
 * Two keys, Username then Password, with implicit values 0 and 1.
 */
namespace RalraTix.Common.Enums
{
    public enum AppProperty
    {
        Username, 
        Password
    }
}
