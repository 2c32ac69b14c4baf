/*
 * Serves as the base for page view models. It pulls its services from the global Unity container,
 * runs the initialiser service on itself, and exposes change-notifying properties for page chrome
 * such as the title, navigation bar, back button, status bar, background and header buttons. Prism
 * calls the navigation hooks, which re-run initialisation on back navigation and forward each call
 * by reflection to nested view model properties. Validate runs the base class's validation and
 * turns any errors into one bulleted warning for the error service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Forms9Patch;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamariners.Core.Shared.Common.Helpers;
using RalraTix.Common.Infrastructure;
using RalraTix.Common.Interfaces;
using RalraTix.Interfaces;
using RalraTix.Services.Interfaces;
using Unity;
using Color = Xamarin.Forms.Color;
using ImageSource = Forms9Patch.ImageSource;

namespace RalraTix.Infrastructure
{
    public abstract class ViewModelBase : ValidatableBindableBase, INavigationAware
    {
        protected readonly IInitialiserService _initialiserService;
        protected abstract void SetViewModel();
        private readonly IEnumerable<PropertyInfo> _nestedViewModelsInfo;
        private readonly IRalraTixClientState _state;

        private readonly IErrorService _errorService;

        /// <summary>
        /// UnityResolver.Setup must have run before any view model is built, or Instance throws.
        /// Initialize runs inside this base constructor, so the initialiser service sees the object
        /// before any derived constructor body has run and before fields assigned there are set.
        /// </summary>
        protected ViewModelBase()
        {
            _initialiserService = UnityResolver.Instance.Resolve<IInitialiserService>();
            _state = UnityResolver.Instance.Resolve<IRalraTixClientState>();
            _errorService = UnityResolver.Instance.Resolve<IErrorService>();
            // The property list is taken once from the runtime type, so the derived class's public
            // properties are included. Their values are read later, at each navigation event.
            _nestedViewModelsInfo = GetNestedViewModelsInfo();
            Initialize();
        }

        #region Properties

        private bool _isValid;

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                // This setter returns early on an unchanged value, so bindings get no redundant
                // PropertyChanged events. The other chrome properties follow the same pattern.
                if (_isValid == value)
                {
                    return;
                }
                _isValid = value;
                RaisePropertyChanged(nameof(IsValid));
            }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value))
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        private bool _hasNavigationBar;

        public bool HasNavigationBar
        {
            get { return _hasNavigationBar; }
            set
            {
                if (_hasNavigationBar == value)
                {
                    return;
                }
                _hasNavigationBar = value;
                RaisePropertyChanged(nameof(HasNavigationBar));
            }
        }

        private bool _hasNavigationBarTitleImage;

        public bool HasNavigationBarTitleImage
        {
            get { return _hasNavigationBarTitleImage; }
            set
            {
                if (_hasNavigationBarTitleImage == value)
                {
                    return;
                }
                _hasNavigationBarTitleImage = value;
                RaisePropertyChanged(nameof(HasNavigationBarTitleImage));
            }
        }

        private ImageSource _navigationBarTitleImage;

        public ImageSource NavigationBarTitleImage
        {
            get { return _navigationBarTitleImage; }
            set
            {
                if (Equals(_navigationBarTitleImage, value))
                {
                    return;
                }
                _navigationBarTitleImage = value;
                RaisePropertyChanged(nameof(NavigationBarTitleImage));
            }
        }

        private bool _hasBackButton;

        public bool HasBackButton
        {
            get { return _hasBackButton; }
            set
            {
                if (_hasBackButton == value)
                {
                    return;
                }
                _hasBackButton = value;
                RaisePropertyChanged(nameof(HasBackButton));
            }
        }

        /// <summary>
        /// This command is get-only and never assigned here, so it is null unless a derived class
        /// overrides it. The same holds for the edit, share and delete commands.
        /// </summary>
        public virtual DelegateCommand BackButtonCommand { get; }

        private string _backButtonTitle;

        public string BackButtonTitle
        {
            get { return _backButtonTitle; }
            set
            {
                if (string.Equals(_backButtonTitle, value))
                {
                    return;
                }
                _backButtonTitle = value;
                RaisePropertyChanged(nameof(BackButtonTitle));
            }
        }

        private bool _hasLeftCustomButton;

        public bool HasLeftCustomButton
        {
            get { return _hasLeftCustomButton; }
            set
            {
                if (_hasLeftCustomButton == value)
                {
                    return;
                }
                _hasLeftCustomButton = value;
                RaisePropertyChanged(nameof(HasLeftCustomButton));
            }
        }

        private bool _isStatusBarHidden;

        public bool IsStatusBarHidden
        {
            get { return _isStatusBarHidden; }
            set
            {
                if (_isStatusBarHidden == value)
                {
                    return;
                }
                _isStatusBarHidden = value;
                RaisePropertyChanged(nameof(IsStatusBarHidden));
            }
        }

        private Color _pageBackgroundColor;

        public Color PageBackgroundColor
        {
            get { return _pageBackgroundColor; }
            set
            {
                if (Equals(_pageBackgroundColor, value))
                {
                    return;
                }
                _pageBackgroundColor = value;
                RaisePropertyChanged(nameof(PageBackgroundColor));
            }
        }

        #endregion

        private void Initialize()
        {
            _initialiserService.Initialise(this);
        }

        /// <summary>
        /// Picks public instance properties whose declared type name contains "ViewModel".
        /// Interface-typed properties such as IMainViewModel, and any type with that text anywhere
        /// in its name, also qualify.
        /// </summary>
        private IEnumerable<PropertyInfo> GetNestedViewModelsInfo()
        {
            return GetType().GetProperties(ReflectionExtensions.BindingFlags.Public | ReflectionExtensions.BindingFlags.Instance)
                .Where(x => x.PropertyType.Name.Contains("ViewModel"));
        }

        private void InvokeNestedViewModelsEvents(string eventName, NavigationParameters parameters)
        {
            foreach (var nestedViewModelInfo in _nestedViewModelsInfo)
            {
                var nestedViewModel = nestedViewModelInfo.GetValue(this);
                if (nestedViewModel == null)
                {
                    continue;
                }
                // The method is looked up on the property's declared type, not on the object's
                // runtime type, and it must take exactly one NavigationParameters argument. A type
                // with no method of that name is skipped by the null-conditional call.
                var method = nestedViewModelInfo.PropertyType.GetMethod(eventName);
                method?.Invoke(nestedViewModel, new object[] { parameters });
            }
        }

        /// <summary>
        /// Returns true when validation passes or yields no errors; otherwise it shows a warning
        /// and returns false. A non-empty properties dictionary checks only those properties
        /// through ValidatePropertyList. Null or an empty dictionary makes properties?.Count &gt; 0
        /// false, so validation falls back to ValidateProperties on the whole object.
        /// </summary>
        protected virtual bool Validate(Dictionary<string, object> properties = null,
            Dictionary<string, string> propertiesDisplayName = null, List<Tuple<string, bool, string>> validators = null)
        {
            if (properties?.Count > 0)
            {
                if (ValidatePropertyList(properties, propertiesDisplayName, validators))
                {
                    return true;
                }
            }
            else if (ValidateProperties())
            {
                return true;
            }
            var message = "";
            var errors = GetAllErrors();

            // Validation can fail yet leave no recorded errors; the method then still counts as
            // passing and shows nothing.
            if (!errors.Any())
            {
                return true;
            }

            foreach (var error in errors.Keys)
            {
                // Each property's messages become one bullet on a new line, with several messages
                // for the same property joined by newlines. For example, errors { FirstName:
                // ["FirstName is required"] } with display name FirstName → Given name yields "\n•
                // Given name is required" before SplitCamelCase runs.
                var bullet = $"\n• {string.Join("\n", errors[error])}";
                if (propertiesDisplayName != null)
                {
                    // Property keys are swapped for display names with plain substring
                    // replacement, so a key that is part of another key or word also gets
                    // replaced. Only the new bullet is rewritten, so earlier ones are not
                    // replaced again.
                    bullet = propertiesDisplayName.Aggregate(bullet,
                        (current, propertyDisplayName) =>
                            current.Replace(propertyDisplayName.Key, propertyDisplayName.Value));
                }

                // SplitCamelCase runs on each bullet as it is added.
                message += bullet.SplitCamelCase();
            }
            
            // The message is queued as a display-action warning, and ProcessErrors is called right
            // away so the queued error is handled before Validate returns false.
            _errorService.AddError(message, ViewModelError.ErrorAction.Display, ViewModelError.ErrorSeverity.Warning);
            _errorService.ProcessErrors();
            return false;
        }

        #region Header Buttons

        private bool _hasEditButton;

        public bool HasEditButton
        {
            get { return _hasEditButton; }
            set
            {
                if (_hasEditButton == value)
                {
                    return;
                }
                _hasEditButton = value;
                RaisePropertyChanged(nameof(HasEditButton));
            }
        }

        public virtual DelegateCommand EditButtonCommand { get; }

        private bool _hasShareButton;

        public bool HasShareButton
        {
            get { return _hasShareButton; }
            set
            {
                if (_hasShareButton == value)
                {
                    return;
                }
                _hasShareButton = value;
                RaisePropertyChanged(nameof(HasShareButton));
            }
        }

        public virtual DelegateCommand ShareButtonCommand { get; }

        private bool _hasDeleteButton;

        public bool HasDeleteButton
        {
            get { return _hasDeleteButton; }
            set
            {
                if (_hasDeleteButton == value)
                {
                    return;
                }
                _hasDeleteButton = value;
                RaisePropertyChanged(nameof(HasDeleteButton));
            }
        }

        public virtual DelegateCommand DeleteButtonCommand { get; }

        #endregion

        #region Base Implementation

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            // GetNavigationMode reads the __NavigationMode entry, so the key check keeps it from
            // being called when Prism passed no mode. On back navigation the initialiser runs
            // again, so a page that is returned to is set up afresh before the nested view models
            // are notified.
            if (parameters.ContainsKey("__NavigationMode") &&
                parameters.GetNavigationMode() == NavigationMode.Back)
            {
                Initialize();
            }
            InvokeNestedViewModelsEvents("OnNavigatingTo", parameters);
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
            // Forwarding works by method name, so nested view models receive OnNavigatedFrom and
            // OnNavigatedTo through a public method of that name without implementing
            // INavigationAware.
            InvokeNestedViewModelsEvents("OnNavigatedFrom", parameters);
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            InvokeNestedViewModelsEvents("OnNavigatedTo", parameters);
        }

        #endregion

    }
}
