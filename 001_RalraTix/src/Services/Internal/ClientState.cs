/*
 * Holds the client's session state (API and app configuration strings, auth and session tokens,
 * device details, the signed-in member and their lists and preferences) as properties that raise
 * PropertyChanged only when a value actually changes. IsAuthenticated and IsSessionStarted have no
 * storage of their own and are derived from whether AuthToken and SessionToken are null. Clear
 * uses reflection to reset every public property to its type default, then gives the
 * member-related properties empty objects. Set copies every writable property from another state
 * instance, and each copy runs through the same change-checking setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using Xamariners.Core.Shared.Common;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Common.Helpers;
using Xamariners.Core.Shared.Common.Model;
using Xamariners.Core.Shared.Interface;
using Xamariners.Core.Shared.Model;
using Xamariners.Core.Shared.Model.Enums;
using Xamariners.Core.Shared.Model.Interface;

namespace RalraTix.Services.Internal
{
  /// <summary>
  /// Each setter returns early when the new value equals the stored one, so assigning an unchanged
  /// value raises no event.
  /// </summary>
  [DataContract]
  public class ClientState : IRalraTixClientState, IClientState
  {
    #region Fields

    private string _apiInfo;
    private string _appConfiguration;
    private AuthToken _authToken;
    private DateTime _cacheLastUpdated;
    private string _deviceToken;
    private string _deviceInstallation;
    private DeviceType _deviceType;
    private IMember _member;
    private ObjectType _dataUpdateTargetType;
    private string _currentSearchPhrase;
    private PushNotification _pushNotification;
    private AppStatus _appStatus;
    private string _countryCode;
    private DateTime _lastLogoutTime;
    private bool _isNotificationGranted;
    /// <summary>
    /// Backing field for IsPushNotificationSubscribed.
    /// </summary>
    private bool _isSubscribed;
    private AuthToken _sessionToken;
    /// <summary>
    /// Backing field for Locations.
    /// </summary>
    private List<Setting> _locs;
    private List<NextOfKin> _nexts;
    private List<Education> _edus;
    private MemberPreferences _memberPreferences;

    #endregion Fields

    #region Properties

    public string ApiInfo
    {
      get { return _apiInfo; }
      set
      {
        // string.Equals is ordinal and null-tolerant, so null to null is no change, while null to
        // "" counts as a change.
        if (string.Equals(_apiInfo, value))
        {
          return;
        }

        _apiInfo = value;
        OnPropertyChanged();
      }
    }

    public string AppConfiguration
    {
      get { return _appConfiguration; }
      set
      {
        if (string.Equals(_appConfiguration, value))
        {
          return;
        }

        _appConfiguration = value;
        OnPropertyChanged();
      }
    }

    public AuthToken AuthToken
    {
      get { return _authToken; }
      set
      {
        if (Equals(_authToken, value))
        {
          return;
        }

        _authToken = value;
        // Raises IsAuthenticated before AuthToken, because IsAuthenticated is computed from this
        // field and has no setter logic that would raise it.
        OnPropertyChanged(nameof(IsAuthenticated));
        OnPropertyChanged();
      }
    }

    public DateTime CacheLastUpdated
    {
      get { return _cacheLastUpdated; }
      set
      {
        // default(DateTime) equals DateTime.MinValue, so setting MinValue on a fresh instance
        // raises nothing.
        if (Equals(_cacheLastUpdated, value))
        {
          return;
        }

        _cacheLastUpdated = value;
        OnPropertyChanged();
      }
    }

    public string DeviceToken
    {
      get { return _deviceToken; }
      set
      {
        if (string.Equals(_deviceToken, value))
        {
          return;
        }

        _deviceToken = value;
        OnPropertyChanged();
      }
    }

    public string DeviceInstallation
    {
      get { return _deviceInstallation; }
      set
      {
        if (string.Equals(_deviceInstallation, value))
        {
          return;
        }

        _deviceInstallation = value;
        OnPropertyChanged();
      }
    }

    public DeviceType DeviceType
    {
      get { return _deviceType; }
      set
      {
        if (_deviceType == value)
        {
          return;
        }

        _deviceType = value;
        OnPropertyChanged();
      }
    }

    public bool IsAuthenticated
    {
      // True exactly when AuthToken is non-null.
      get { return AuthToken != null; }
      set
      {
        // Stores nothing: it only raises a notification when the given value differs from the one
        // computed from AuthToken, so the result still follows AuthToken alone.
        if (IsAuthenticated == value)
        {
          return;
        }

        OnPropertyChanged(nameof(IsAuthenticated));
      }
    }

    public IMember Member
    {
      get { return _member; }
      set
      {
        if (Equals(_member, value))
        {
          return;
        }

        _member = value;
        OnPropertyChanged();
      }
    }
        
    public ObjectType DataUpdateTargetType
    {
      get { return _dataUpdateTargetType; }
      set
      {
        if (_dataUpdateTargetType == value)
        {
          return;
        }

        _dataUpdateTargetType = value;
        OnPropertyChanged();
      }
    }

    public string CurrentSearchPhrase
    {
      get { return _currentSearchPhrase; }
      set
      {
        if (string.Equals(_currentSearchPhrase, value))
        {
          return;
        }

        _currentSearchPhrase = value;
        OnPropertyChanged();
      }
    }

    public PushNotification PushNotification
    {
      get { return _pushNotification; }
      set
      {
        if (Equals(_pushNotification, value))
        {
          return;
        }

        _pushNotification = value;
        OnPropertyChanged();
      }
    }

    public AppStatus AppStatus
    {
      get { return _appStatus; }
      set
      {
        if (_appStatus == value)
        {
          return;
        }

        _appStatus = value;
        OnPropertyChanged();
      }
    }

    public string CountryCode
    {
      get { return _countryCode; }
      set
      {
        if (string.Equals(_countryCode, value))
        {
          return;
        }

        _countryCode = value;
        OnPropertyChanged();
      }
    }

    public DateTime LastLogoutTime
    {
      get { return _lastLogoutTime; }
      set
      {
        if (Equals(_lastLogoutTime, value))
        {
          return;
        }

        _lastLogoutTime = value;
        OnPropertyChanged();
      }
    }

    public bool IsNotificationGranted
    {
      get { return _isNotificationGranted; }
      set
      {
        if (_isNotificationGranted == value)
        {
          return;
        }

        _isNotificationGranted = value;
        OnPropertyChanged();
      }
    }

    public bool IsPushNotificationSubscribed
    {
      get { return _isSubscribed; }
      set
      {
        if (_isSubscribed == value)
        {
          return;
        }

        _isSubscribed = value;
        OnPropertyChanged();
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public AuthToken SessionToken
    {
      get { return _sessionToken; }
      set
      {
        if (Equals(_sessionToken, value))
        {
          return;
        }

        _sessionToken = value;
        // Raised first for the same reason as IsAuthenticated: IsSessionStarted is computed from
        // this token.
        OnPropertyChanged(nameof(IsSessionStarted));
        OnPropertyChanged();
      }
    }

    public bool IsSessionStarted
    {
      get { return SessionToken != null; }
      set
      {
        if (IsSessionStarted == value)
        {
          return;
        }

        OnPropertyChanged(nameof(IsSessionStarted));
      }
    }

    public List<Setting> Locations
    {
      get { return _locs; }
      set
      {
        // List<T> does not override Equals, so this is a reference check: a list changed in place
        // and assigned again raises no event, while a new list with the same items does.
        if (Equals(_locs, value))
        {
          return;
        }

        _locs = value;
        OnPropertyChanged();
      }
    }

    public List<NextOfKin> NextOfKins
    {
      get { return _nexts; }
      set
      {
        if (Equals(_nexts, value))
        {
          return;
        }

        _nexts = value;
        OnPropertyChanged();
      }
    }

    public List<Education> Educations
    {
      get { return _edus; }
      set
      {
        if (Equals(_edus, value))
        {
          return;
        }

        _edus = value;
        OnPropertyChanged();
      }
    }

    public MemberPreferences MemberPreferences
    {
      get { return _memberPreferences; }
      set
      {
        if (Equals(_memberPreferences, value))
        {
          return;
        }

        _memberPreferences = value;
        OnPropertyChanged();
      }
    }

    #endregion Properties

    public void Clear()
    {
      // GetType() reaches the runtime type, so properties added by a derived type are reset too.
      foreach (var propertyInfo in GetType().GetProperties())
      {
        // Value types get their default (false, zero enum, DateTime.MinValue) and reference types
        // get null, so every token, string and list starts out null here.
        propertyInfo.SetValue(this,
          propertyInfo.PropertyType.GetTypeInfo().IsValueType ? Activator.CreateInstance(propertyInfo.PropertyType) : null);
      }

      // These two assignments and AuthToken = null match what the loop already set, so the guards
      // make them raise nothing.
      LastLogoutTime = DateTime.MinValue;
      CacheLastUpdated = DateTime.MinValue;
      AuthToken = null;
      // Must follow the loop, which would otherwise null these objects again; it leaves callers
      // with an empty Member, empty lists and empty preferences instead of nulls.
      Member = new Member();
      Locations = new List<Setting>();
      NextOfKins = new List<NextOfKin>();
      Educations = new List<Education>();
      MemberPreferences = new MemberPreferences();
    }

    public void Set(IRalraTixClientState state)
    {
      // Only properties with a setter are copied, which in this class includes the derived
      // IsAuthenticated and IsSessionStarted (whose setters store nothing).
      foreach (var propertyInfo in GetType().GetProperties().Where(x => x.CanWrite))
      {
        // Each PropertyInfo comes from this object's type, so state must be an instance of the
        // type that declares each property. The copy is shallow: Member, the lists and the tokens
        // are shared with state, not cloned.
        propertyInfo.SetValue(this, propertyInfo.GetValue(state));
      }
    }

    /// <summary>
    /// Sets both fields through their setters, so up to two change events follow, token first.
    /// </summary>
    public void SetDeviceToken(string deviceToken, DeviceType deviceType)
    {
      DeviceToken = deviceToken;
      DeviceType = deviceType;
    }

    public virtual void OnPropertyChanged(
      [CallerMemberName] string propertyName = "")
    {
      // Copying the delegate to a local means a handler removed between the null check and the
      // call cannot leave a null to invoke.
      var changed = PropertyChanged;
      if (changed != null)
      {
        // propertyName is filled by CallerMemberName with the calling setter's name unless a name
        // is passed, as the token setters do for their derived flags.
        changed(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
