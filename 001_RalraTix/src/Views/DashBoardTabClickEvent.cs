/*
 * A Prism PubSubEvent whose subscribers receive a PageName enum value as payload.
 */
using RalraTix.Common.Enums;
using Prism.Events;

namespace RalraTix.Views
{
    public class DashBoardTabClickEvent : PubSubEvent<PageName>
    {
        public DashBoardTabClickEvent()
        {
        }
    }
}
