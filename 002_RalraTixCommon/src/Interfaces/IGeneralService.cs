/*
 * Declares asynchronous lookups for images, public news, terms text and about content, each
 * returning a ServiceResponse.
 */
using RalraTix.Common.Enums;
using RalraTix.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Common.Interfaces
{
    public interface IGeneralService
    {
        /// <summary>
        /// The location id is optional here and defaults to null, unlike GetPublicNews, where it is
        /// required.
        /// </summary>
        Task<ServiceResponse<List<Media>>> GetImages(ContentType contentType, int? locationId = null);
        Task<ServiceResponse<List<Media>>> GetPublicNews(int locationId);
        Task<ServiceResponse<string>> GetTerms();
        Task<ServiceResponse<List<Media>>> GetAbout();
    }
}
