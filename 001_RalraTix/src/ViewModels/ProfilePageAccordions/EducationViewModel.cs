/*
 * Profile accordion section for a member's education history, showing the two most recent entries
 * as Education and Education2 for editing. SetViewModel reads the education list from the shared
 * client state, sorts it newest first and works on what JsonClone returns. When the state has no
 * entries, both slots get blank records stamped with the member id. ResetViewModel reruns the same
 * load.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Helpers;
using RalraTix.Infrastructure;
using Unity;
using Prism.Navigation;
using Prism.Services;
using RalraTix.Interfaces;
using Xamariners.Core.Shared.Common.Logger;
using RalraTix.ProfilePageAccordions;

namespace RalraTix.ViewModels.ProfilePageAccordions
{
    public class EducationViewModel : Infrastructure.ControlViewModelBase, IEditable
    {
        private readonly IRalraTixClientState _state;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;
        private readonly IMainViewModel _mainViewModel;

        private List<Education> _educations;
        public List<Education> Educations
        {
            get { return _educations; }
            set
            {
                if (Equals(_educations, value))
                    return;
                _educations = value;
                
                // IsEducationsEmpty is computed from this list, so its change is raised here as
                // well, letting bindings on it refresh.
                RaisePropertyChanged("IsEducationsEmpty");
                RaisePropertyChanged();
            }
        }

        private bool _isEdit;
        public bool IsEdit
        {
            get
            {
                return _isEdit;
            }
            set
            {
                if (_isEdit == value)
                    return;
                _isEdit = value;
                RaisePropertyChanged();
            }
        }

        private Education _education;
        public Education Education
        {
            get { return _education; }
            set
            {
                if (Equals(_education, value))
                    return;
                _education = value;
                
                RaisePropertyChanged();
            }
        }

        private Education _education2;
        public Education Education2
        {
            get { return _education2; }
            set
            {
                if (Equals(_education2, value))
                    return;
                _education2 = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// True for a null list as well as an empty one.
        /// </summary>
        public bool IsEducationsEmpty
        {
            get
            {
                if (Educations == null)
                    return true;

                if (Educations.Count == 0)
                    return true;

                return false;
            }
        }

        public EducationViewModel()
        {
            _state = UnityResolver.Instance.Resolve<IRalraTixClientState>();
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            // SetViewModel runs as async void from the constructor; exceptions inside it are
            // caught there and never reach the caller.
            SetViewModel();
        }

        protected sealed override async void SetViewModel()
        {
            try
            {
                if (_state.Educations != null && _state.Educations.Any())
                {
                    // Sorting by StartDate descending puts the latest entry first. With entries
                    // starting in 2010, 2015 and 2020, Education gets the 2020 entry, Education2
                    // gets the 2015 entry, and the 2010 entry stays only in Educations.
                    Educations = _state.Educations.OrderByDescending(x => x.StartDate).ToList().JsonClone();
                    Education = Educations[0];
                    if (Educations.Count > 1)
                        Education2 = Educations[1];
                    else
                    {
                        // With a single entry, the second slot gets a blank record carrying the
                        // member id, so the second form has a record to bind to.
                        Education2 = new Education
                        {
                            MemberId = _mainViewModel.Member.MemberId
                        };
                    }
                }
                else
                {
                    // Educations is not touched on this path, so IsEducationsEmpty reflects the
                    // previous load, or true while the list is still null.
                    Education = new Education
                    {
                        MemberId = _mainViewModel.Member.MemberId
                    };
                    Education2 = new Education
                    {
                        MemberId = _mainViewModel.Member.MemberId
                    };
                }
                
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Error);
            }
        }

        public void ResetViewModel()
        {
           // Replaces the two slots with records rebuilt from state, so edits held only in them
           // are dropped.
           SetViewModel(); 
        }
    }
}
