/*
 * View model for the jobs list that sets its page title to "JobSearch" when constructed.
 */
using Prism.Navigation;
using Prism.Commands;
using RalraTix.Infrastructure;

namespace RalraTix
{
    public class JobsListPageViewModel : ViewModelBase
    {
        public JobsListPageViewModel()
        {
            SetViewModel();
        }

        /// <summary>
        /// Sealed, so derived view models cannot replace this title setup.
        /// </summary>
        protected sealed override void SetViewModel()
        {
            Title = "JobSearch";
        }
    }
}
