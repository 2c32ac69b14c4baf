/*
 * Declares asynchronous document operations: managing a member's document records, a staged
 * attachment upload, and a preview returned as Media.
 */
using RalraTix.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Common.Interfaces
{
    public interface IDocumentService
    {
        Task<ServiceResponse<bool>> AddDocument(Document document);
        Task<ServiceResponse<bool>> DeleteDocument(int memberId, int documentId);
        Task<ServiceResponse<Document>> GetDocumentDetails(int memberId, int documentId);
        Task<ServiceResponse<List<Document>>> GetDocumentList(int memberId);
        Task<ServiceResponse<bool>> ModifyDocument(Document document);

        Task<ServiceResponse<bool>> DeleteAttachment(int docId);
        /// <summary>
        /// BeginUploadAttachment takes a name and size and returns a string-keyed dictionary;
        /// UploadAttachment and CompleteUploadAttachment both take the file name and a reference
        /// number, and UploadAttachment also takes an offset and an int array of content.
        /// </summary>
        Task<ServiceResponse<Dictionary<string, object>>> BeginUploadAttachment(string fileName, int fileSize);
        Task<ServiceResponse<bool>> UploadAttachment(string fileName, string referenceNumber, int offset, int[] fileContent);
        Task<ServiceResponse<bool>> CompleteUploadAttachment(string fileName, string referenceNumber);
        Task<ServiceResponse<Media>> PreviewDocument(int documentId);
    }
}
