/*
 * Declares asynchronous lookups for sign-up defaults, categorised settings, member preferences and
 * generic data lists.
 */
using RalraTix.Common.Enums;
using RalraTix.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Common.Interfaces
{
    public interface ISettingService
    {
        Task<ServiceResponse<List<SettingPair>>> MemberSignUpDefaults();
        Task<ServiceResponse<List<Setting>>> GetSettings(LookupCategory category, int? parentId = null);

        Task<ServiceResponse<MemberPreferences>> GetPreferences(int memberId);
        /// <summary>
        /// The generic methods leave the element type to the caller; GetDataList takes a name, a
        /// search mode and an optional parent id.
        /// </summary>
        Task<ServiceResponse<List<T>>> GetDataList<T>(string name, SearchMode mode, int? parentId = null);
        Task<ServiceResponse<List<T>>> GetByMode<T>(SettingMode mode);
    }
}
