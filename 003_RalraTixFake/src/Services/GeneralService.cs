/*
 * Serves media content from the shared FakeMediaData list by filtering on ContentTypeId. News,
 * terms and about text come straight from that list. The image lookup also attaches an embedded
 * banner image's bytes to its first match. locationId parameters are accepted but never used.
 */
using RalraTix.Common.Enums;
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Fake.Data;
using RalraTix.Fake.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;
using static Xamariners.Core.Shared.Common.Helpers.MiscHelpers;

namespace RalraTix.Fake.Services
{
    public class GeneralService : IGeneralService
    {
        public async Task<ServiceResponse<List<Media>>> GetImages(ContentType contentType, int? locationId = null)
        {
            // The embedded resource is read on every call, even when no media of the requested
            // type exists.
            var fileContent = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Images.footerbanner.png");
            var response = FakeMediaData.Medias.Where(x => x.ContentTypeId == contentType).ToList();
            // The first match in the shared list keeps these bytes for later calls; with no match
            // for the type, the list comes back empty.
            if (response.Any())
                response[0].FileContent = fileContent;
            return response.AsServiceResponse();
        }

        public async Task<ServiceResponse<List<Media>>> GetPublicNews(int locationId)
        {
            // locationId is ignored, so all News entries are returned.
            return FakeMediaData.Medias.Where(x => x.ContentTypeId == ContentType.News).ToList().AsServiceResponse();
        }

        public async Task<ServiceResponse<string>> GetTerms()
        {
            // First throws InvalidOperationException when the list holds no TermsAndConditions
            // entry. Only that entry's Html is returned.
            return FakeMediaData.Medias.First(x => x.ContentTypeId == ContentType.TermsAndConditions).Html.AsServiceResponse();
        }

        public async Task<ServiceResponse<List<Media>>> GetAbout()
        {
            // Every About entry is returned in list order, and an empty list when there are none.
            return FakeMediaData.Medias.Where(x => x.ContentTypeId == ContentType.About).ToList().AsServiceResponse();
        }
    }
}
