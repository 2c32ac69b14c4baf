/*
 * Two accordion view models for a member profile page bind pickers and a photo to a Member object
 * passed in by the caller. Each constructor resolves the main view model, dialog service and
 * logger from a Unity container, sets Member, then calls SetViewModel. SetViewModel copies lookup
 * lists from the main view model and preselects the entry whose LookupId matches the id stored on
 * the member. Choosing a Setting writes its LookupId and Value straight into that Member, so edits
 * land on the instance the caller holds. Setup errors are shown in an alert and logged instead of
 * being thrown.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using RalraTix.Interfaces;
using Prism.Services;
using Unity;
using Prism.Events;
using Xamariners.Core.Shared.Common.Logger;
using RalraTix.Common.Models;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.IO;
using Xamariners.Core.Shared.Common.Helpers;
using RalraTix.Infrastructure;
using RalraTix.Helpers;

namespace RalraTix.ProfilePageAccordions
{
    /// <summary>
    /// Prism event-aggregator message whose payload is a single bool.
    /// </summary>
    public class EditClickEvent : PubSubEvent<bool>
    {
    }

    /// <summary>
    /// Backs the main profile section: the lists and selections for nationality, marital status and
    /// gender, the reference label, and the profile photo.
    /// </summary>
    public class MainAccordionViewModel : ControlViewModelBase, IEditable
    {
        #region Fields

        private Setting _selectedMarital;
        private Setting _selectedGender;
        private Setting _selectedNationality;

        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;

        #endregion

        public MainAccordionViewModel(Member member)
        {
            // Dependencies are resolved before SetViewModel runs, because its catch block needs
            // the dialog service and logger.
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            // Member must be set before SetViewModel, which reads its ids. A null member makes
            // SetViewModel throw inside its try, so the failure appears as an alert.
            Member = member;
            SetViewModel();
        }

        #region Public Properties

        private bool _isEdit;

        public bool IsEdit
        {
            get => _isEdit;
            set
            {
                if (_isEdit == value) return;
                _isEdit = value;
                RaisePropertyChanged(nameof(IsEdit));
            }
        }

        private ImageSource _profileImage;

        public ImageSource ProfileImage
        {
            get => _profileImage;
            set
            {
                if (Equals(_profileImage, value)) return;
                _profileImage = value;
                RaisePropertyChanged(nameof(ProfileImage));
            }
        }

        private Member _member;

        public Member Member
        {
            get => _member;
            set
            {
                if (Equals(_member, value)) return;
                _member = value;
                // MemberReference is computed from Member, so bindings to it are told to refresh
                // as well.
                RaisePropertyChanged(nameof(MemberReference));
                RaisePropertyChanged(nameof(Member));
            }
        }

        private List<Setting> _nationalitiesSource;

        public List<Setting> NationalitiesSource
        {
            get => _nationalitiesSource;
            set
            {
                if (Equals(_nationalitiesSource, value)) return;
                _nationalitiesSource = value;
                RaisePropertyChanged(nameof(NationalitiesSource));
            }
        }

        public Setting SelectedNationality
        {
            get => _selectedNationality;
            set
            {
                if (Equals(_selectedNationality, value)) return;
                // Null selections are ignored, so a picker that clears its selection does not wipe
                // the member's stored id and text.
                if (value == null || _selectedNationality == value) return;
                // The member is updated before SetProperty raises the change, so listeners see the
                // new values on Member.
                Member.CitizenshipId = value.LookupId;
                Member.Citizenship = value.Value;
                SetProperty(ref _selectedNationality, value);
            }
        }

        public string MemberReference
        {
            get
            {
                // For a Reference of 123 this yields "Ref#123".
                return $"Ref#{Member.Reference}";
            }
        }

        private List<Setting> _maritalsSource;

        public List<Setting> MaritalsSource
        {
            get => _maritalsSource;
            set
            {
                if (Equals(_maritalsSource, value)) return;
                _maritalsSource = value;
                RaisePropertyChanged(nameof(MaritalsSource));
            }
        }

        public Setting SelectedMarital
        {
            get => _selectedMarital;
            set
            {
                if (Equals(_selectedMarital, value)) return;
                if (value == null || _selectedMarital == value) return;
                Member.MaritalStatusId = value.LookupId;
                Member.MaritalStatus = value.Value;
                SetProperty(ref _selectedMarital, value);
            }
        }

        private List<Setting> _gendersSource;

        public List<Setting> GendersSource
        {
            get => _gendersSource;
            set
            {
                if (Equals(_gendersSource, value)) return;
                _gendersSource = value;
                RaisePropertyChanged(nameof(GendersSource));
            }
        }

        public Setting SelectedGender
        {
            get => _selectedGender;
            set
            {
                if (Equals(_selectedGender, value)) return;
                if (value == null || _selectedGender == value) return;
                Member.GenderId = value.LookupId;
                Member.Gender = value.Value;
                SetProperty(ref _selectedGender, value);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// async void, called from the constructor without waiting. Only the alert in the catch
        /// block is awaited, so the assignments finish before the constructor returns.
        /// </summary>
        protected sealed override async void SetViewModel()
        {
            try
            {
                NationalitiesSource = _mainViewModel.Nationalities;
                MaritalsSource = _mainViewModel.Maritals;
                GendersSource = _mainViewModel.Genders;

                // The initial photo comes from the main view model's Member, not from the member
                // passed in. The lambda builds a new stream each time the image source asks for
                // one.
                if (_mainViewModel.Member?.Photo != null)
                {
                    ProfileImage = ImageSource.FromStream(() => new MemoryStream(_mainViewModel.Member.Photo));
                }

                // An id of 0 means nothing is stored, so no selection is made. If no entry
                // matches, FirstOrDefault returns null, which the setter ignores. A null list
                // makes LINQ throw, and the catch block handles it.
                if (Member.CitizenshipId != 0)
                {
                    SelectedNationality = NationalitiesSource.FirstOrDefault(x => x.LookupId == Member.CitizenshipId);
                }
                if (Member.MaritalStatusId != 0)
                {
                    SelectedMarital = MaritalsSource.FirstOrDefault(x => x.LookupId == Member.MaritalStatusId);
                }
                if (Member.GenderId != 0)
                {
                    SelectedGender = GendersSource.FirstOrDefault(x => x.LookupId == Member.GenderId);
                }
            }
            catch (System.Exception ex)
            {
                // Shows the raw exception message to the user, then logs it as an error.
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.ERROR);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Expression-bodied, so every read of this property creates a new command instance.
        /// </summary>
        public DelegateCommand EditProfilePhotoCommand => new DelegateCommand(async () =>
        {
            // The media plugin is initialised before its capability flags or picker are used.
            await CrossMedia.Current.Initialize();

            var result = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

            if (result != PermissionStatus.Granted)
            {
                // Asks only when permission is not already granted. The request's outcome is read
                // from the dictionary for the Photos permission.
                var responses = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                result = responses[Permission.Photos];
            }

            if (result == PermissionStatus.Granted)
            {
                // Reached only with permission granted. It still stops when the device cannot pick
                // photos.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await _pageDialogService.DisplayAlertAsync("Cannot pick photos", "Photo picking is not supported on this device!", "OK");
                    return;
                }
            }
            else
            {
                await _pageDialogService.DisplayAlertAsync("Permissions Denied", "Unable to access photo gallery.", "OK");
                return;
            }

            //Get the result of File Picker
            var pickedPhoto = await CrossMedia.Current.PickPhotoAsync();

            //Validate if user cancelled file picker
            if (pickedPhoto != null)
            {
                //Convert Stream to Byte, then release the stream and the picked file
                byte[] imageContent;
                // Both the picked file and its stream are disposed once the bytes are copied, so
                // the byte array is the only copy kept.
                using (pickedPhoto)
                using (var stream = pickedPhoto.GetStream())
                    imageContent = stream.ToByteArray();

                //Validate file size
                var mBsize = Helpers.MiscHelpers.ByteArayLengthToMb(imageContent.Length);
                // Any size above 2 from the helper is rejected and nothing on the member changes.
                // A value of exactly 2 passes.
                if (mBsize > 2)
                {
                    await _pageDialogService.DisplayAlertAsync("Warning", "Profile Photo size is too large. Please upload through my-cyrilor portal", "OK");
                    return;
                }
                else
                {
                    // The lambda captures the byte array and wraps it in a fresh stream on every
                    // evaluation.
                    ProfileImage = ImageSource.FromStream(() => new MemoryStream(imageContent));
                    // Only the Member passed to this view model receives the new photo.
                    Member.Photo = imageContent;
                }
            }
        });

        #endregion
    }

    /// <summary>
    /// Backs the contact section: the country list and the member's resident country selection,
    /// using the same write-back pattern as the main accordion.
    /// </summary>
    public class ContactInformationViewModel : ControlViewModelBase, IEditable
    {
        #region Fields

        private readonly IMainViewModel _mainViewModel;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILogger _logger;
        private Setting _selectedCountry;

        #endregion

        public ContactInformationViewModel(Member member)
        {
            // Resolved before SetViewModel for the same reason as in the main accordion: the catch
            // block uses the dialog service and logger.
            _mainViewModel = UnityResolver.Instance.Resolve<IMainViewModel>();
            _pageDialogService = UnityResolver.Instance.Resolve<IPageDialogService>();
            _logger = UnityResolver.Instance.Resolve<ILogger>();
            Member = member;
            SetViewModel();
        }

        private bool _isEdit;

        public bool IsEdit
        {
            get => _isEdit;
            set
            {
                if (_isEdit == value) return;
                _isEdit = value;
                RaisePropertyChanged(nameof(IsEdit));
            }
        }

        private Member _member;

        public Member Member
        {
            get => _member;
            set
            {
                if (Equals(_member, value)) return;
                _member = value;
                // No derived properties depend on Member here, so only Member itself is raised.
                RaisePropertyChanged(nameof(Member));
            }
        }

        private List<Setting> _countries;

        public List<Setting> Countries
        {
            get => _countries;
            set
            {
                if (Equals(_countries, value)) return;
                _countries = value;
                RaisePropertyChanged(nameof(Countries));
            }
        }

        public Setting SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                if (Equals(_selectedCountry, value)) return;
                // Null or reference-equal selections leave the member's resident country
                // unchanged.
                if (value == null || _selectedCountry == value) return;
                // The id and display text are copied together so the two values on Member stay
                // consistent.
                Member.ResidentCountryId = value.LookupId;
                Member.ResidentCountry = value.Value;
                SetProperty(ref _selectedCountry, value);
            }
        }

        #region Overrides

        /// <summary>
        /// Same fire-and-forget setup as the main accordion: the list is copied synchronously, and
        /// only the error alert is awaited.
        /// </summary>
        protected sealed override async void SetViewModel()
        {
            try
            {
                Countries = _mainViewModel.Countries;
                if (Member.ResidentCountryId != 0)
                {
                    // With no matching country, null is passed and ignored, so ResidentCountryId
                    // keeps its stored value.
                    SelectedCountry = Countries.FirstOrDefault(x => x.LookupId == Member.ResidentCountryId);
                }
            }
            catch (System.Exception ex)
            {
                // A null Member or country list ends up here as an alert plus an error log entry.
                await _pageDialogService.DisplayAlertAsync("Warning", ex.Message, "OK");
                _logger.LogAction(ex, LogType.ERROR);
            }
        }

        #endregion
    }
}
