#region

using System;
using System.Collections.Generic;
using RalraTix.Common.Models;
using RalraTix.Fake.Helper;

#endregion

namespace RalraTix.Fake.Data
{
    /// <summary>
    /// Four documents of member 1, typed with the DOCUMENTTYPES ids of FakeSettingData (40 Travel,
    /// 41 Passport, 42 Captain License) and issued in its COUNTRIES (60 France, 61 China, 62 USA).
    /// The list is built once, so what the fake DocumentService changes stays for the process.
    /// </summary>
    public static class FakeDocumentData
    {
        public static List<Document> Documents { get; } = SampleDocuments;

        private static List<Document> SampleDocuments
        {
            get
            {
                var items = new List<Document>();
                // Every document shows the same blank placeholder icon.
                var icon = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Images.document_icon.png");
                // Documents 1 and 3 expire on the dates of the first two alerts of FakeAlertData and
                // share their colours.
                items.Add(new Document
                {
                    DocId = 1,
                    MemberId = 1,
                    DoctypeId = 42,
                    DocumentType = "Captain License",
                    DocumentIcon = icon,
                    DocTitle = "Certificate of Competency",
                    ReferenceNo = "COC-0012345",
                    IssueDate = new DateTime(2010, 9, 6),
                    ExpiryDate = new DateTime(2015, 9, 6),
                    FirstAlertDate = new DateTime(2015, 6, 6),
                    HighAlertDate = new DateTime(2015, 8, 6),
                    ColorCode = "R",
                    IssuedCountryId = 62,
                    IssuedCountry = "USA",
                    IssuedBy = "US Coast Guard",
                    CreatedDate = new DateTime(2015, 1, 12),
                    LastModifiedDate = new DateTime(2015, 1, 12)
                });
                // DocId 2 carries the sample PDF: PreviewDocument looks the id up among the media
                // items, where ContentId 2 is that PDF.
                items.Add(new Document
                {
                    DocId = 2,
                    MemberId = 1,
                    DoctypeId = 41,
                    DocumentType = "Passport",
                    DocumentIcon = icon,
                    DocTitle = "Passport",
                    ReferenceNo = "533401264",
                    IssueDate = new DateTime(2013, 3, 14),
                    ExpiryDate = new DateTime(2023, 3, 14),
                    FirstAlertDate = new DateTime(2022, 9, 14),
                    ColorCode = "Y",
                    IssuedCountryId = 60,
                    IssuedCountry = "France",
                    IssuedBy = "Consulate General, Paris",
                    FileName = "samplepdf.pdf",
                    FileExtension = "pdf",
                    FileSize = ImageHelpers.ImageResourceToBytes("RalraTix.Fake.Resources.Files.samplepdf.pdf").Length,
                    CreatedDate = new DateTime(2015, 1, 12),
                    LastModifiedDate = new DateTime(2015, 1, 12)
                });
                items.Add(new Document
                {
                    DocId = 3,
                    MemberId = 1,
                    DoctypeId = 40,
                    DocumentType = "Travel",
                    DocumentIcon = icon,
                    DocTitle = "China Crew Visa",
                    ReferenceNo = "CV-77881",
                    IssueDate = new DateTime(2014, 12, 18),
                    ExpiryDate = new DateTime(2016, 12, 18),
                    FirstAlertDate = new DateTime(2016, 10, 18),
                    HighAlertDate = new DateTime(2016, 11, 18),
                    ColorCode = "O",
                    IssuedCountryId = 61,
                    IssuedCountry = "China",
                    IssuedBy = "Embassy of China",
                    CreatedDate = new DateTime(2015, 1, 12),
                    LastModifiedDate = new DateTime(2015, 1, 12)
                });
                // A private document with no reminder dates.
                items.Add(new Document
                {
                    DocId = 4,
                    MemberId = 1,
                    DoctypeId = 40,
                    DocumentType = "Travel",
                    DocumentIcon = icon,
                    DocTitle = "Schengen Visa",
                    ReferenceNo = "FRA-2204519",
                    IssueDate = new DateTime(2016, 5, 2),
                    ExpiryDate = new DateTime(2021, 5, 2),
                    ColorCode = "Y",
                    IsPrivate = true,
                    IssuedCountryId = 60,
                    IssuedCountry = "France",
                    CreatedDate = new DateTime(2016, 5, 10),
                    LastModifiedDate = new DateTime(2016, 5, 10)
                });
                return items;
            }
        }
    }
}
