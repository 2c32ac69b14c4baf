/*
 * Exposes document operations and a chunked attachment upload as named posts through one injected
 * IWebApiRestClient. Lookups return the client's typed response as is. Change and upload calls
 * reduce the reply to a bool: a failed response is passed on with its error, and otherwise the
 * result is true only when data came back. Attachment upload is split into three calls: begin,
 * upload at an offset, and complete. The service keeps no state between them, so the caller must
 * carry the file name and reference number from one call to the next.
 */
using RalraTix.Common.Interfaces;
using RalraTix.Common.Models;
using RalraTix.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Services
{
    public class DocumentService : IDocumentService
    {
        private readonly IWebApiRestClient _webApiRestClient;

        public DocumentService(IWebApiRestClient webApiRestClient)
        {
            _webApiRestClient = webApiRestClient;
        }

        #region IDocumentService Members

        public async Task<ServiceResponse<List<Document>>> GetDocumentList(int memberId)
        {
            // Same payload shape as the other list calls: sortorder sent as null and the member id
            // nested under criteria.
            var data = new Dictionary<string, object> { { "sortorder", null },
                                                          { "criteria", new Dictionary<string, object>{
                                                                          { "memberid", memberId } } } };

            var serviceResponse = await _webApiRestClient.PostAsync<List<Document>>(data, "GetDocumentList");
            return serviceResponse;
        }

        public async Task<ServiceResponse<Document>> GetDocumentDetails(int memberId, int documentId)
        {
            // Details need both the member id and the document id, the latter sent under docid.
            var data = new Dictionary<string, object> { 
                                                        { "memberid", memberId },
                                                        { "docid", documentId } };

            var serviceResponse = await _webApiRestClient.PostAsync<Document>(data, "GetDocumentDetails");
            return serviceResponse;
        }

        public async Task<ServiceResponse<bool>> ModifyDocument(Document document)
        {
            var serviceResponse = await _webApiRestClient.PostAsync<Document, string>(document, "ModifyDocument");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            // True means a non-null reply came back; a successful call with no data gives false.
            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<bool>> DeleteAttachment(int docId)
        {
            // Deleting an attachment is keyed only by docid, with no member id, unlike
            // DeleteDocument.
            var data = new Dictionary<string, object> { { "docid", docId } };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(data, "DeleteAttachment");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<bool>> DeleteDocument(int memberId, int documentId)
        {
            var data = new Dictionary<string, object> { { "memberid", memberId },
                                                          { "docid",documentId } };

            var serviceResponse = await _webApiRestClient.PostAsync<string>(data, "DeleteDocument");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<bool>> AddDocument(Document document)
        {
            // Replaces FileContent with a new array holding the same bytes before the post. A null
            // FileContent stays null through the null-conditional, so a document without content
            // is still sent.
            document.FileContent = document.FileContent?.Select(b => b).ToArray();

            var serviceResponse = await _webApiRestClient.PostAsync<Document, string>(document, "AddDocument");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<string, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<Media>> PreviewDocument(int documentId)
        {
            var data = new Dictionary<string, object> { 
                                                        { "docid", documentId } };

            // Returns the preview as the client's Media response without any conversion, failures
            // included.
            var serviceResponse = await _webApiRestClient.PostAsync<Media>(data, "PreviewDocument");
            return serviceResponse;
        }

        public async Task<ServiceResponse<Dictionary<string, object>>> BeginUploadAttachment(string fileName, int fileSize)
        {
            var data = new Dictionary<string, object> { 
                                                        { "filename", fileName },
                                                        { "filesize", fileSize } };

            // The server's reply is handed back as an untyped dictionary; reading any value from
            // it is left to the caller.
            var serviceResponse = await _webApiRestClient.PostAsync<Dictionary<string, object>>(data, "BeginUploadAttachment");
            return serviceResponse;
        }

        public async Task<ServiceResponse<bool>> UploadAttachment(string fileName, string referenceNumber, int offset, int[] fileContent)
        {
            // Copies the chunk into a new int array; a null chunk stays null and is posted as a
            // null filecontent value.
            fileContent = fileContent?.Select(b => b).ToArray();

            // The offset is passed through unchecked, so a negative or overlapping offset reaches
            // the server as given.
            var data = new Dictionary<string, object> { 
                                                        { "filename", fileName },
                                                        { "referencenumber", referenceNumber },
                                                        { "offset", offset },
                                                        { "filecontent", fileContent} };

            // Posted with object as the reply type rather than string, so the failure conversion
            // below also uses object.
            var serviceResponse = await _webApiRestClient.PostAsync<object>(data, "UploadAttachment");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<object, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        public async Task<ServiceResponse<bool>> CompleteUploadAttachment(string fileName, string referenceNumber)
        {
            var data = new Dictionary<string, object> { 
                                                        { "filename", fileName },
                                                        { "referencenumber", referenceNumber } };

            // Finishes the upload named by fileName and referenceNumber; as with the chunk call,
            // any non-null reply counts as true.
            var serviceResponse = await _webApiRestClient.PostAsync<object>(data, "CompleteUploadAttachment");

            if (!serviceResponse.IsOK())
                return serviceResponse.ToServiceResponse<object, bool>();

            return MiscHelpers.AsServiceResponse(serviceResponse.GetData(null) != null);
        }

        #endregion IDocumentService Members
    }
}
