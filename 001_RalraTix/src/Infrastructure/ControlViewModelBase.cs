/*
 * Lets the owner attach optional callbacks to Prism navigation events, and each callback runs
 * before the base class handler for its event. OnNavigatedTo invokes the delegate stored in
 * OnViewAppearingAction. Each setter raises a change notification only when the new delegate
 * differs from the current one.
 */
using System;
using Prism.Navigation;

namespace RalraTix.Infrastructure
{
    public abstract class ControlViewModelBase : ViewModelBase
    {
        private Action onNavigatedFromAction;

        public Action OnNavigatedFromAction
        {
            get { return onNavigatedFromAction; }
            set
            {
                // Delegate Equals compares target and method, so assigning an equivalent delegate
                // again raises no notification.
                if (Equals(onNavigatedFromAction, value))
                    return;

                onNavigatedFromAction = value;
                RaisePropertyChanged("OnNavigatedFromAction");
            }
        }

        private Action onViewAppearingAction;

        public Action OnViewAppearingAction
        {
            get { return onViewAppearingAction; }
            set
            {
                if (Equals(onViewAppearingAction, value))
                    return;

                onViewAppearingAction = value;
                RaisePropertyChanged("OnViewAppearingAction");
            }
        }

        private Action onNavigatingToAction;
        
        public Action OnNavigatingToAction
        {
            get { return onNavigatingToAction; }
            set
            {
                if (Equals(onNavigatingToAction, value))
                    return;
                
                onNavigatingToAction = value;
                RaisePropertyChanged("OnNavigatingToAction");
            }
        }
        
        /// <summary>
        /// Leaving this view model: the callback runs first, then the base handling.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            OnNavigatedFromAction?.Invoke();
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            OnNavigatingToAction?.Invoke();
            base.OnNavigatingTo(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // The "appearing" callback is triggered by navigation completing, not by a separate
            // page-appearing event.
            OnViewAppearingAction?.Invoke();
            base.OnNavigatedTo(parameters);
        }
    }
}
