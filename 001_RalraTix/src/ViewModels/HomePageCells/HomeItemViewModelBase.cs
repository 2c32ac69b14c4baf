/*
 * Abstract base for home page cell view models, holding the id, read flag, title and load-more
 * state that each cell binds to. Each setter returns early when the new value equals the stored
 * one, so PropertyChanged fires only on a real change. Subclasses supply the Icon and inherit an
 * empty SetViewModel.
 */
using Prism.Services;
using System;
using Xamariners.Core.Shared.Common.Logger;
using Xamarin.Forms;
using Prism.Mvvm;
using RalraTix.Common.Interfaces;
using Unity;
using RalraTix.Infrastructure;
using RalraTix.HomePageCells;

namespace RalraTix.ViewModels.HomePageCells
{
    public abstract class HomeItemViewModelBase : ControlViewModelBase, ILoadMoreButton, IHomeItemViewModel
    {
        private int m_Id;
        private bool m_IsRead;
        private bool isLoadMoreVisible;
        private Action m_LoadMoreAction;
        private string _title;

        public int Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                if (m_Id == value)
                    return;
                m_Id = value;
                RaisePropertyChanged("Id");
            }
        }

        public bool IsRead
        {
            get
            {
                return m_IsRead;
            }

            set
            {
                if (m_IsRead == value)
                    return;
                m_IsRead = value;
                RaisePropertyChanged("IsRead");
            }
        }

        public bool IsLoadMoreVisible
        {
            get
            {
                return isLoadMoreVisible;
            }
            set
            {
                if (isLoadMoreVisible == value)
                    return;
                isLoadMoreVisible = value;
                RaisePropertyChanged("IsLoadMoreVisible");
            }
        }

        public Action LoadMoreAction
        {
            get
            {
                return m_LoadMoreAction;
            }
            set
            {
                // Delegate equality compares target and method, so assigning another delegate for
                // the same method on the same object raises no change.
                if (Equals(m_LoadMoreAction, value))
                    return;
                m_LoadMoreAction = value;
                RaisePropertyChanged("LoadMoreAction");
            }
        }

        public abstract ImageSource Icon { get; set; }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // Ordinal comparison makes a change of letter case alone count as a new title.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;
                _title = value;
                
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Empty override, so derived cells that do not override it load nothing here.
        /// </summary>
        protected override void SetViewModel()
        {
            
        }
    }
}
