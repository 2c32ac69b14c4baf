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
            // Ranks are those of the sample assignments (which carry no rank id), service providers
            // the Contact lookups; the sample data names no vessels. parentId is ignored.
            var results = mode == SearchMode.Rank
                ? FakeAssignmentData.Assignments.Select(x => x.RankName).Distinct().Select(x => new SearchResult { Name = x })
                : FakeSettingData.Settings.Where(x => mode == SearchMode.ServiceProvider && x.CategoryId == LookupCategory.Contact).Select(x => new SearchResult { Id = x.LookupId, Name = x.Value });
            return ((List<T>)(object)results.Where(x => x.Name != null && x.Name.StartsWith(name, System.StringComparison.OrdinalIgnoreCase)).ToList()).AsServiceResponse();
        }

        public async Task<ServiceResponse<List<T>>> GetByMode<T>(SettingMode mode)
        {
            // Only the DocumentTemplate mode is asked for: every sample document carries a reference
            // and issue date, so each document type gets template 1.
            return ((List<T>)(object)FakeSettingData.Settings.Where(x => x.CategoryId == LookupCategory.DOCUMENTTYPES)
                .Select(x => new DocumentTemplate { DocTypeId = x.LookupId, TemplateId = 1 }).ToList()).AsServiceResponse();
        }
    }
}
