/*
 * A single parameter name, PageAction, whose implicit value is 0.
 */
namespace RalraTix.Common.Enums
{
    public enum CommonNavigationParameterName
    {
        PageAction
    }
}
