// Stand-in for Xamariners.Core.Shared: Interface.IClientState.
using System;
using System.ComponentModel;
using Xamariners.Core.Shared.Common.Enum;
using Xamariners.Core.Shared.Common.Model;
using Xamariners.Core.Shared.Model.Enums;
using Xamariners.Core.Shared.Model.Interface;

namespace Xamariners.Core.Shared.Interface
{
    /// <summary>
    /// Declares shared client state: sign-in, device, member and notification properties with
    /// change events, plus Clear and SetDeviceToken.
    /// </summary>
    public interface IClientState : INotifyPropertyChanged
    {
        string ApiInfo { get; set; }
        string AppConfiguration { get; set; }
        AuthToken AuthToken { get; set; }
        DateTime CacheLastUpdated { get; set; }
        string DeviceToken { get; set; }
        string DeviceInstallation { get; set; }
        DeviceType DeviceType { get; set; }
        bool IsAuthenticated { get; set; }
        IMember Member { get; set; }
        ObjectType DataUpdateTargetType { get; set; }
        string CurrentSearchPhrase { get; set; }
        PushNotification PushNotification { get; set; }
        AppStatus AppStatus { get; set; }
        string CountryCode { get; set; }
        DateTime LastLogoutTime { get; set; }
        bool IsNotificationGranted { get; set; }
        bool IsPushNotificationSubscribed { get; set; }

        void Clear();
        void SetDeviceToken(string deviceToken, DeviceType deviceType);
    }
}
