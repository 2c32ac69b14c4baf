/*
 * Serves documents from the shared FakeDocumentData list and previews from FakeMediaData. It
 * changes both in place, so edits persist across calls and instances. The three upload steps
 * (begin, upload, complete) only hand back a fixed reference number and true, and they store no
 * file data. Every write reports true, even when nothing matched.
 */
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
    public class DocumentService : IDocumentService
    {
        public async Task<ServiceResponse<bool>> AddDocument(Document document)
        {
            FakeDocumentData.Documents.Add(document);
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<bool>> DeleteDocument(int memberId, int documentId, int documentType)
        {
            // Matches on DocId only, and memberId and documentType are unused. An unknown id
            // removes nothing but still returns true.
            var itemToRemove = FakeDocumentData.Documents.FirstOrDefault(x => x.DocId == documentId);
            FakeDocumentData.Documents.Remove(itemToRemove);
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<Document>> GetDocumentDetails(int memberId, int documentId)
        {
            // memberId is ignored. An unknown documentId yields a null document in the response.
            return FakeDocumentData.Documents
                .FirstOrDefault(x => x.DocId == documentId).AsServiceResponse();
        }

        public async Task<ServiceResponse<List<Document>>> GetDocumentList(int memberId)
        {
            return FakeDocumentData.Documents.AsServiceResponse();
        }

        public async Task<ServiceResponse<bool>> ModifyDocument(Document document)
        {
            // Remove then add, so the replaced document moves to the end of the list. An unknown
            // DocId just appends the document.
            var itemToRemove = FakeDocumentData.Documents.FirstOrDefault(x => x.DocId == document.DocId);
            FakeDocumentData.Documents.Remove(itemToRemove);
            return await AddDocument(document);
        }

        public async Task<ServiceResponse<bool>> DeleteAttachment(int docId)
        {
            // docId must exist in the list: the field assignments below dereference the match
            // directly. The document itself stays in the list with only its attachment fields
            // cleared.
            var itemToModify = FakeDocumentData.Documents.FirstOrDefault(x=>x.DocId == docId);
            itemToModify.FileName = null;
            itemToModify.FileContent = null;
            itemToModify.FileExtension = null;
            itemToModify.FileSize = 0;
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<Media>> PreviewDocument(int documentId)
        {
            // Looks in the media list by ContentId, not in the document list. A document with no
            // media entry of that id gives a null attachment.
            var attachment = FakeMediaData.Medias.FirstOrDefault(x => x.ContentId == documentId);

            return attachment.AsServiceResponse();
        }

        /// <summary>
        /// Behaves the same as the three-argument overload above, matching on DocId alone.
        /// </summary>
        public async Task<ServiceResponse<bool>> DeleteDocument(int memberId, int documentId)
        {
            var itemToRemove = FakeDocumentData.Documents.FirstOrDefault(x => x.DocId == documentId);
            FakeDocumentData.Documents.Remove(itemToRemove);
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<Dictionary<string, object>>> BeginUploadAttachment(string fileName, int fileSize)
        {
            var responseObject = new Dictionary<string, object>();
            // The same reference number is returned for every fileName and fileSize.
            responseObject.Add("referencenumber", "4d1bef8f17bf4e0d9aea52cfe3815eb7");
            return responseObject.AsServiceResponse();
        }

        public async Task<ServiceResponse<bool>> UploadAttachment(string fileName, string referenceNumber, int offset, int[] fileContent)
        {
            // Accepts and discards the chunk: offset and fileContent are not stored.
            return true.AsServiceResponse();
        }

        public async Task<ServiceResponse<bool>> CompleteUploadAttachment(string fileName, string referenceNumber)
        {
            return true.AsServiceResponse();
        }
    }
}
