/*
 * Chooses which home page cell layout a list item is drawn with, by checking the item's type. The
 * six templates are built once in the constructor and reused for every item.
 */
using Xamarin.Forms;

namespace RalraTix.HomePageCells
{
    public class HomePageDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate accordionDataTemplate;
        private readonly DataTemplate alertAndAnnouncementsDataTemplate;
        private readonly DataTemplate loadMoreDataTemplate;
        private readonly DataTemplate eventDataTemplate;
        private readonly DataTemplate newsDataTemplate;
        private readonly DataTemplate defaultDataTemplate;

        public HomePageDataTemplateSelector()
        {
            accordionDataTemplate = new DataTemplate(typeof(HomePageAccordionCell));
            alertAndAnnouncementsDataTemplate = new DataTemplate(typeof(HomePageAlertAndAnnouncementsCell));
            loadMoreDataTemplate = new DataTemplate(typeof(HomePageLoadMoreCell));
            eventDataTemplate = new DataTemplate(typeof(HomePageEventCell));
            newsDataTemplate = new DataTemplate(typeof(HomePageNewsCell));
            defaultDataTemplate = new DataTemplate(typeof(HomePageDefaultCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Checked first, so any item exposing a visible load-more button gets the load-more
            // cell whatever else it is.
            if (item is ILoadMoreButton && ((ILoadMoreButton)item).IsLoadMoreVisible)
            {
                return loadMoreDataTemplate;
            }

            // Alerts and announcements share one cell layout.
            if (item is AlertItemViewModel || item is AnnouncementItemViewModel)
            {
                return alertAndAnnouncementsDataTemplate;
            }
            else if (item is EventItemViewModel)
            {
                return eventDataTemplate;
            }
            else if (item is NewsItemViewModel)
            {
                return newsDataTemplate;
            }
            else if (item is IDefaultItemViewModel)
            {
                // DefaultItemViewModel<T> of any T matches here through its non-generic interface.
                return defaultDataTemplate;
            }

            // Anything unmatched, including null, which fails every type test, falls back to the
            // accordion header cell.
            return accordionDataTemplate;
        }
    }
}
