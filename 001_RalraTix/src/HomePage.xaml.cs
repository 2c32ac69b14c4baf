/*
 * Routes taps on home list rows by the selected item's type: accordion rows handle the click, rows
 * with a visible load-more button load more, and alert or event rows publish a tab event for the
 * document or calendar list page; the selection is then cleared.
 */
using Unity;
using RalraTix.Common.Enums;
using RalraTix.HomePageCells;
using RalraTix.Infrastructure;
using RalraTix.Views;
using Prism.Events;
using Xamarin.Forms;

namespace RalraTix
{
    public partial class HomePage : ContentView
    {
        private IEventAggregator _eventAggregator;
        public HomePage()
        {
            InitializeComponent();
            // Resolved once from the Unity container and reused for every publish.
            _eventAggregator = UnityResolver.Instance.Resolve<IEventAggregator>();
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is HomeAccordionViewModel)
            {
                var row = (HomeAccordionViewModel) e.SelectedItem;
                row.ItemClicked();
            }

            // Checked independently of the accordion test, so an item matching several types runs
            // each matching branch.
            if (e.SelectedItem is ILoadMoreButton && ((ILoadMoreButton) (e.SelectedItem)).IsLoadMoreVisible)
            {
                ((ILoadMoreButton) (e.SelectedItem)).LoadMoreAction();
            }

            // The load-more check keeps a tap that loads more from also switching tabs.
            if (e.SelectedItem is AlertItemViewModel && !((ILoadMoreButton)(e.SelectedItem)).IsLoadMoreVisible)
            {
                _eventAggregator.GetEvent<DashBoardTabClickEvent>().Publish(PageName.DocumentListPage);
            }
            else if(e.SelectedItem is EventItemViewModel && !((ILoadMoreButton)(e.SelectedItem)).IsLoadMoreVisible)
            {
                _eventAggregator.GetEvent<DashBoardTabClickEvent>().Publish(PageName.CalendarListPage);
            }
            // Clearing lets the same row be tapped again; the resulting null selection matches no
            // branch.
            mainListView.SelectedItem = null;
        }
    }
}
