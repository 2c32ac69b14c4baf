/*
 * Five page names valued 1 to 5; zero names no page.
 */
namespace RalraTix.Common.Enums
{
    public enum PageName
    {
        HomePage = 1, 
        DocumentListPage = 2, 
        AssignmentListPage = 3, 
        CalendarListPage = 4, 
        JobsListPage = 5
    }
}
