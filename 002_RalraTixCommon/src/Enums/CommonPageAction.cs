/*
 * Two page actions, Reload and Logout, with implicit values 0 and 1.
 */
namespace RalraTix.Common.Enums
{
    public enum CommonPageAction
    {
        Reload, 
        Logout
    }
}
