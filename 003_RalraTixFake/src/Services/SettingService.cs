using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using static Xamariners.Core.Shared.Common.Helpers.MiscHelpers;

namespace RalraTix.Fake.Services
{
    public class SettingService : ISettingService
    {
        /// <summary>
        /// Returns the shared list itself rather than a copy, so callers that change it change the
        /// sample data.
        /// </summary>
        public async Task<ServiceResponse<List<SettingPair>>> MemberSignUpDefaults()
        {
            return FakeSettingPairData.SettingPairs.AsServiceResponse();
        }
   
        public async Task<ServiceResponse<List<Setting>>> GetSettings(LookupCategory category, int? parentId = null)
        {
            // parentId is ignored; only the category filters, and an unmatched category gives an
            // empty list.
            return FakeSettingData.Settings.Where(x => x.CategoryId == category).ToList().AsServiceResponse();
        }

        public async Task<ServiceResponse<MemberPreferences>> GetPreferences(int memberId)
        {
            // Fixed preferences for every member, built fresh on each call so callers cannot alter
            // later results.
            return new MemberPreferences()
            {
                Announcements = true,
                EmailDelivery = true,
                AllowDownloads = true,
                LocationId = 3,
                LinkExpiry = 10,
                Alerts = true
            }.AsServiceResponse();
        }

        public async Task<ServiceResponse<List<T>>> GetDataList<T>(string name, SearchMode mode, int? parentId = null)
        {
            // Returns an empty response for any name, mode or parent.
            return new ServiceResponse<List<T>>();
        }

        public async Task<ServiceResponse<List<T>>> GetByMode<T>(SettingMode mode)
        {
            return new ServiceResponse<List<T>>();
        }
    }
}
