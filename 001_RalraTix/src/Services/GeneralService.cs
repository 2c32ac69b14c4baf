/*
 * Fetches general app content (images, public news, a name lookup in preferences mode, about and
 * terms) from the web API. Each method packs its arguments into a string-keyed dictionary and
 * posts it through the shared IWebApiRestClient. The method's own name is passed as the action
 * name, so renaming a method changes which call it makes. Only GetPublicNews reshapes the result;
 * the other methods pass the client's ServiceResponse straight through.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class GeneralService : IGeneralService
    {
        private readonly IWebApiRestClient _webApiRestClient;
        public GeneralService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }


        public async Task<ServiceResponse<List<Media>>> GetImages(ContentType contentType, int? locationId = null)
        {
            // A null locationId is still added, so the locationid key is always sent, holding null
            // when no location is given.
            var request = new Dictionary<string, dynamic> { { "contenttypeid", contentType }, { "locationid", locationId } };
            var response = await _webApiRestClient.PostAsync<List<Media>>(request, nameof(GetImages));
            return response;
        }

        public async Task<ServiceResponse<List<Media>>> GetPublicNews(int locationId)
        {
            var request = new Dictionary<string, dynamic> { { "locationid", locationId } };
            var serviceResponse = await _webApiRestClient.PostAsync<List<Media>>(request, nameof(GetPublicNews));

            // A failed response is returned unchanged, before any decoding runs on data that may
            // not be there.
            if (!serviceResponse.IsOK()) return serviceResponse;

            var garletixNews = serviceResponse.GetData<List<Media>>();
            foreach (var news in garletixNews)
            {
                // Decodes each item's raw FileContent bytes as UTF-8 text into Html, so callers
                // read the news as a string rather than bytes.
                news.Html = Encoding.UTF8.GetString(news?.FileContent, 0, news.FileContent.Length);
            }

            // The decoded list is wrapped in a new response instead of returning the original one.
            return garletixNews.AsServiceResponse();
        }

        public async Task<ServiceResponse<List<SearchResult>>> GetDataList(string name)
        {
            // The mode is sent as the enum's name string, and the name is nested inside a separate
            // criteria dictionary.
            var request = new Dictionary<string, dynamic> { { "mode", SettingMode.Preferences.ToString() }, { "criteria", new Dictionary<string, dynamic> { { "name", name } } } };
            var response = await _webApiRestClient.PostAsync<List<SearchResult>>(request, nameof(GetDataList));
            return response;
        }

        public async Task<ServiceResponse<List<Media>>> GetAbout()
        {
            var response = await _webApiRestClient.PostAsync<List<Media>>(new Dictionary<string, dynamic>(), nameof(GetAbout));
            return response;
        }

        public async Task<ServiceResponse<string>> GetTerms()
        {
            var response = await _webApiRestClient.PostAsync<string>(new Dictionary<string, dynamic>(), nameof(GetTerms));
            return response;
        }
    }
}
