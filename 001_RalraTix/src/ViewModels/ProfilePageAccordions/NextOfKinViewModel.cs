/*
 * Profile accordion section for editing a member's first next-of-kin record and its country.
 * SetViewModel copies the country list from the main view model and makes sure the shared state
 * holds at least one next-of-kin. It then works on what JsonClone returns for the first record and
 * selects that record's country by id. SelectedCountry writes the chosen country's id and name
 * back onto the record, and shows a "None" placeholder until a country is stored.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms;
using RalraTix.Common.Models;
using RalraTix.Common.Interfaces;
using RalraTix.Interfaces;
using RalraTix.Helpers;
using RalraTix.Infrastructure;
using Unity;
using Prism.Services;
using Xamariners.Core.Shared.Common.Logger;
using RalraTix.ProfilePageAccordions;

namespace RalraTix.ViewModels.ProfilePageAccordions
{
    public class NextOfKinViewModel : Infrastructure.ControlViewModelBase, IEditable
    {
        private readonly IRalraTixClientState _state;
        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;
        /// <summary>
        /// Backing field for SelectedCountry; it stays null until a matching country is assigned.
        /// </summary>
        private Setting _selectedCountry;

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

        private NextOfKin _nextOfKin;
        public NextOfKin NextOfKin
        {
            get
            {
                return _nextOfKin;
            }
            set
            {
                if (Equals(_nextOfKin, value))
                    return;
                _nextOfKin = value;
                
                RaisePropertyChanged();
            }
        }

        private List<Setting> _countries;
        public List<Setting> Countries
        {
            get
            {
                return _countries;
            }
            set
            {
                if (Equals(_countries, value))
                    return;
                _countries = value;
                
                RaisePropertyChanged();
            }
        }

        public Setting SelectedCountry
        {
            get
            {
                // Until a country is stored, each read returns a newly built placeholder with
                // LookupId -1 and the value "None", so bindings get a non-null item.
                if (_selectedCountry == null)
                {
                    return new Setting
                    {
                        LookupId = -1,
                        CategoryId = Common.Enums.LookupCategory.COUNTRIES,
                        Value = "None",
                        ParentId = -1,
                        CategoryName = "None"
                    };
                }
                return _selectedCountry;
            }
            set
            {
                if (Equals(_selectedCountry, value))
                    return;

                // A null value, or a NextOfKin that is not loaded yet, is ignored: nothing is
                // stored and the placeholder stays.
                if (value != null && _selectedCountry != value && NextOfKin != null)
                {
                    // Choosing a country with LookupId 12 sets NextOfKin.CountryId to 12 and
                    // NextOfKin.Country to that setting's Value, and SetProperty then stores the
                    // country and raises the change.
                    NextOfKin.CountryId = value.LookupId;
                    NextOfKin.Country = value.Value;
                    SetProperty(ref _selectedCountry, value);
                }
                
            }
        }

        public NextOfKinViewModel()
        {
            _state = UnityResolver.Instance.Resolve<IRalraTixClientState>();
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            SetViewModel();
        }

        protected sealed override async void SetViewModel()
        {
            try
            {
                Countries = _mainViewModel.Countries;
                // Seeds the shared state with one empty record when it has none, so that index 0
                // below exists; this changes the state object, not just this view model.
                if (_state.NextOfKins == null || !_state.NextOfKins.Any())
                    _state.NextOfKins = new List<NextOfKin>() { new NextOfKin () };

                NextOfKin = _state.NextOfKins[0].JsonClone();
                // The member id is stamped on every load, overriding whatever the record carried.
                NextOfKin.MemberId = _mainViewModel.Member.MemberId;

                // When Countries is null or no country has that id, null is passed on and the
                // setter ignores it, which leaves the placeholder in place on first load.
                var country = Countries?.FirstOrDefault(x => x.LookupId == NextOfKin.CountryId);
                SelectedCountry = country;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.Error);
            }     
        }
    }
}
