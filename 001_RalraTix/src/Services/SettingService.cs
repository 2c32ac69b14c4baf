/*
 * Reads lookup settings, search lists and member preferences from the web API through the shared
 * IWebApiRestClient. Each method posts a dictionary holding a mode and, in most methods, a nested
 * criteria dictionary. GetByMode and GetPreferences post to the GetSettings action rather than one
 * named after themselves. Most methods return the client's response unchanged.
 * MemberSignUpDefaults and GetPreferences reshape the data and wrap it in a new response.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Helpers;
using RalraTix.Interfaces;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class SettingService : ISettingService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public SettingService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }

        public async Task<ServiceResponse<List<SettingPair>>> MemberSignUpDefaults()
        {
            // No request body is sent; the reply is read as a dictionary from code to name.
            var response = await _webApiRestClient.PostAsync<Dictionary<int, string>>(null, nameof(MemberSignUpDefaults));
            // The null-conditional skips both Select and ToList when there is no data, so data is
            // null rather than an empty list. A reply of {1:A, 2:B} becomes two pairs with Codes 1
            // and 2.
            var data = response.GetData<Dictionary<int, string>>()
                ?.Select(settingpair => new SettingPair { Code = settingpair.Key, Name = settingpair.Value })
                .ToList();

            return data.AsServiceResponse();
        }

        public async Task<ServiceResponse<List<Setting>>> GetSettings(SettingMode mode, LookupCategory? category = null, int? parentId = null, int? typeId = null)
        {
            // All three criteria keys are sent even when null, so the request always carries
            // typeid, parentid and categoryid.
            var request = new Dictionary<string, dynamic> { { "mode", mode }, { "criteria", new Dictionary<string, dynamic> { { "typeid", typeId }, { "parentid", parentId }, { "categoryid", category } } } };
            var response = await _webApiRestClient.PostAsync<List<Setting>>(request, nameof(GetSettings));
            return response;
        }

        public async Task<ServiceResponse<List<Setting>>> GetSettings(LookupCategory category, int? parentId = null)
        {
            // This overload fixes the mode to Category and sends no typeid key.
            var request = new Dictionary<string, dynamic> { { "mode", SettingMode.Category }, { "criteria", new Dictionary<string, dynamic> { { "parentid", parentId }, { "categoryid", category } } } };
            var response = await _webApiRestClient.PostAsync<List<Setting>>(request, nameof(GetSettings));
            return response;
        }

        public async Task<ServiceResponse<List<T>>> GetDataList<T>(string name, SearchMode mode, int? parentId = null)
        {
            var criteria = new Dictionary<string, dynamic> { { "name", name } };
            // parentId is added only when it is given, unlike the GetSettings overloads, which
            // always send their criteria keys.
            if (parentId != null) criteria.Add("parentId", parentId);
            var request = new Dictionary<string, dynamic> { { "mode", mode }, { "criteria", criteria } };
            var response = await _webApiRestClient.PostAsync<List<T>>(request, nameof(GetDataList));
            return response;
        }

        public async Task<ServiceResponse<List<T>>> GetByMode<T>(SettingMode mode)
        {
            var request = new Dictionary<string, dynamic> { { "mode", mode } };
            // Only the mode is sent, with no criteria, and the call goes to the GetSettings
            // action.
            var response = await _webApiRestClient.PostAsync<List<T>>(request, nameof(GetSettings));
            return response;
        }

        public async Task<ServiceResponse<MemberPreferences>> GetPreferences(int memberId)
        {
            // The member id is passed as typeid, with type set to 0.
            var request = new Dictionary<string, dynamic> { { "mode", SettingMode.Preferences }, { "criteria", new Dictionary<string, dynamic> { { "typeid", memberId }, { "type", 0 } } } };
            var response = await _webApiRestClient.PostAsync<List<SettingKeyValue>>(request, nameof(GetSettings));
            // An empty list (no stored row) reads as no pairs, so every key takes its default.
            var preferences = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.GetData<List<SettingKeyValue>>().FirstOrDefault()?.KeyValue ?? "{}");
            // Each missing key falls back to a default: the flags to "0", linkexpiry to 10 and
            // locationid to 0. For a stored {"alerts":"1","linkexpiry":"30"}, Alerts is read from
            // "1", LinkExpiry is 30, LocationId is 0 and the other flags are read from "0".
            // int.Parse throws if a stored linkexpiry or locationid value is not numeric.
            var memberPrefs = new MemberPreferences
            {
                Alerts = preferences.GetValueOrDefault("alerts", "0").StringToBool(),
                AllowDownloads = preferences.GetValueOrDefault("allowdownloads", "0").StringToBool(),
                Announcements = preferences.GetValueOrDefault("announcements", "0").StringToBool(),
                EmailDelivery = preferences.GetValueOrDefault("emaildelivery", "0").StringToBool(),
                LinkExpiry = int.Parse(preferences.GetValueOrDefault("linkexpiry", "10")),
                LocationId = int.Parse(preferences.GetValueOrDefault("locationid", "0"))
            };

            return memberPrefs.AsServiceResponse();
        }
    }
}
