/*
 * Sets the calendar page title and nothing else. It loads no data and uses no services.
 */
using RalraTix.Infrastructure;
using Unity;
using RalraTix.Common.Interfaces;
using Prism.Navigation;

namespace RalraTix
{
    public class CalendarListPageViewModel : ViewModelBase
    {
        #region Constructor
        public CalendarListPageViewModel()
        {
            SetViewModel();
        }
        #endregion Constructor
        #region Methods
        /// <summary>
        /// Runs once from the constructor.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            Title = "Calendar";
        }
        #endregion Methods
    }
}
