/*
 * Three search modes valued 0 to 2, ServiceProvider being the zero default.
 */
namespace RalraTix.Common.Enums
{
    public enum SearchMode
    {
        ServiceProvider = 0,
        Vessel = 1,
        Rank = 2
    }
}
