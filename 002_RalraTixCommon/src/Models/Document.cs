/*
 * Holds one document record as a bindable model. Each private field backs one public property.
 * Each setter compares the incoming value with the stored one and returns when they match;
 * otherwise it stores the value and calls OnPropertyChanged with the property's name as a literal
 * string. Newtonsoft JsonProperty attributes give each property a lowercase JSON key, so
 * serialization reads and writes those keys instead of the C# names. DataAnnotations Required
 * attributes mark what a validator should reject. The setters never check them, and no property
 * derives from another, so they can be set in any order.
 */
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;
using System;
using System.ComponentModel.DataAnnotations;

namespace RalraTix.Common.Models
{
    public class Document : ModelBase
    {
        /// <summary>
        /// Fields are written only through the setters below. Assigning a field directly from
        /// inside the class would skip both the equality check and the OnPropertyChanged call.
        /// </summary>
        private int docId;
        private int memberId;
        private int doctypeId;
        private string documentType;
        /// <summary>
        /// Newtonsoft writes a byte array as a single base64 string, so the bytes {1, 2, 3} appear
        /// in JSON as "AQID".
        /// </summary>
        private byte[] documentIcon;
        private int docSubtypeId;
        private string subDocumentType;
        /// <summary>
        /// referenceNo and referenceNumber are separate fields with separate JSON keys, and setting
        /// one never changes the other.
        /// </summary>
        private string referenceNo;
        private string description;
        /// <summary>
        /// The nullable dates let a missing or null JSON value arrive as null instead of
        /// DateTime.MinValue. The Required attributes on some of them only flag that null when
        /// validation runs.
        /// </summary>
        private DateTime? issueDate;
        private DateTime? expiryDate;
        private bool isPrivate;
        private string docTitle;
        private string status;
        private string colorCode;
        private int linkId;
        private string docSource;
        /// <summary>
        /// The file body is an int array, not a byte array, so Newtonsoft writes it as a JSON array
        /// of numbers rather than a base64 string. Each element is a full int, so the type does not
        /// limit elements to the 0 to 255 range.
        /// </summary>
        private int[] fileContent;
        private string fileName;
        private string fileExtension;
        private int fileSize;
        private int issuedById;
        private string issuedBy;
        private string issuedByEx;
        private int issuedByExId;
        private int issuedCountryId;
        private string issuedCountry;
        private string createdBy;
        /// <summary>
        /// lastModifiedDate and createdDate are not nullable. JSON that omits them leaves
        /// DateTime.MinValue, and an explicit JSON null fails deserialization under Newtonsoft's
        /// default settings.
        /// </summary>
        private DateTime lastModifiedDate;
        private string lastModifiedBy;
        private DateTime? firstAlertDate;
        private DateTime? highAlertDate;
        private string reminder;
        private DateTime createdDate;
        private string fileUi;
        private string referenceNumber;

        /// <summary>
        /// Gets or sets the DocID.
        /// </summary>
        [JsonProperty("docid")]
        public int DocId
        {
            get { return docId; }
            set
            {
                // Ints compare by value. Going from 0 to 5 stores and notifies, while setting 5
                // again returns here with no notification.
                if (docId == value)
                {
                    return;
                }

                docId = value;
                // The name passed is a literal string. If the property is renamed and this string
                // is not, listeners receive a name that matches no property.
                OnPropertyChanged("DocId");
            }
        }

        /// <summary>
        /// Gets or sets the MemberID.
        /// </summary>
        [JsonProperty("memberid")]
        public int MemberId
        {
            get { return memberId; }
            set
            {
                if (memberId == value)
                {
                    return;
                }

                memberId = value;
                OnPropertyChanged("MemberId");
            }
        }

        /// <summary>
        /// Gets or sets the DoctypeID.
        /// </summary>
        [JsonProperty("doctypeid")]
        public int DoctypeId
        {
            get { return doctypeId; }
            set
            {
                if (doctypeId == value)
                {
                    return;
                }

                doctypeId = value;
                OnPropertyChanged("DoctypeId");
            }
        }

        /// <summary>
        /// Gets or sets the DocumentType.
        /// </summary>
        [Required]
        [JsonProperty("documenttype")]
        public string DocumentType
        {
            // Required on a string fails for null, and by default also for "" and whitespace-only
            // text.
            get { return documentType; }
            set
            {
                // Ordinal comparison is case-sensitive and ignores culture. "abc" to "ABC" counts
                // as a change and notifies, null to null returns early, and null to "" counts as a
                // change.
                if (string.Equals(documentType, value, StringComparison.Ordinal))
                {
                    return;
                }

                documentType = value;
                OnPropertyChanged("DocumentType");
            }
        }

        /// <summary>
        /// Gets or sets the DocumentIcon.
        /// </summary>
        [JsonProperty("documenticon")]
        public byte[] DocumentIcon
        {
            get { return documentIcon; }
            set
            {
                // object.Equals on arrays compares references, not contents. Assigning a new array
                // with identical bytes still notifies, while editing bytes inside the stored array
                // notifies nothing.
                if (object.Equals(documentIcon, value))
                {
                    return;
                }

                documentIcon = value;
                OnPropertyChanged("DocumentIcon");
            }
        }

        /// <summary>
        /// Gets or sets the DocSubtypeID.
        /// </summary>
        [JsonProperty("docsubtypeid")]
        public int DocSubtypeId
        {
            get { return docSubtypeId; }
            set
            {
                if (docSubtypeId == value)
                {
                    return;
                }

                docSubtypeId = value;
                OnPropertyChanged("DocSubtypeId");
            }
        }

        /// <summary>
        /// Gets or sets the SubDocumentType.
        /// </summary>
        [Required]
        [JsonProperty("subdocumenttype")]
        public string SubDocumentType
        {
            get { return subDocumentType; }
            set
            {
                if (string.Equals(subDocumentType, value, StringComparison.Ordinal))
                {
                    return;
                }

                subDocumentType = value;
                OnPropertyChanged("SubDocumentType");
            }
        }

        /// <summary>
        /// Gets or sets the ReferenceNo.
        /// </summary>
        [Required(ErrorMessage = "The Document Number field is required")]
        [JsonProperty("referenceno")]
        public string ReferenceNo
        {
            // When this is null, empty or whitespace-only, validation reports the ErrorMessage
            // text in place of the default message.
            get { return referenceNo; }
            set
            {
                if (string.Equals(referenceNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                referenceNo = value;
                OnPropertyChanged("ReferenceNo");
            }
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [JsonProperty("description")]
        public string Description
        {
            get { return description; }
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal))
                {
                    return;
                }

                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets the IssueDate.
        /// </summary>
        [Required]
        [JsonProperty("issuedate")]
        public DateTime? IssueDate
        {
            get { return issueDate; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null and a date as different. It
                // treats two dates as equal when their ticks match, so a difference in
                // DateTimeKind alone never counts as a change.
                if (Nullable.Equals(issueDate, value))
                {
                    return;
                }

                issueDate = value;
                OnPropertyChanged("IssueDate");
            }
        }

        /// <summary>
        /// Gets or sets the ExpiryDate.
        /// </summary>
        [Required]
        [JsonProperty("expirydate")]
        public DateTime? ExpiryDate
        {
            get { return expiryDate; }
            set
            {
                // Required here only matters when validation runs. A deserialized JSON null still
                // reaches this setter and is stored and notified.
                if (Nullable.Equals(expiryDate, value))
                {
                    return;
                }

                expiryDate = value;
                OnPropertyChanged("ExpiryDate");
            }
        }

        /// <summary>
        /// Gets or sets the IsPrivate.
        /// </summary>
        [JsonProperty("isprivate")]
        public bool IsPrivate
        {
            get { return isPrivate; }
            set
            {
                // A bool left out of the JSON stays false, so a document counts as not private
                // unless the key is present and true.
                if (isPrivate == value)
                {
                    return;
                }

                isPrivate = value;
                OnPropertyChanged("IsPrivate");
            }
        }

        /// <summary>
        /// Gets or sets the DocTitle.
        /// </summary>
        [Required(ErrorMessage = "The Document Title field is required")]
        [JsonProperty("doctitle")]
        public string DocTitle
        {
            get { return docTitle; }
            set
            {
                if (string.Equals(docTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                docTitle = value;
                OnPropertyChanged("DocTitle");
            }
        }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        [JsonProperty("status")]
        public string Status
        {
            get { return status; }
            set
            {
                if (string.Equals(status, value, StringComparison.Ordinal))
                {
                    return;
                }

                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Gets or sets the ColorCode.
        /// </summary>
        [JsonProperty("colorcode")]
        public string ColorCode
        {
            // ColorCode is plain text, and the setter accepts any string, including null, without
            // checking its format.
            get { return colorCode; }
            set
            {
                if (string.Equals(colorCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                colorCode = value;
                OnPropertyChanged("ColorCode");
            }
        }

        /// <summary>
        /// Gets or sets the LinkID.
        /// </summary>
        [JsonProperty("linkid")]
        public int LinkId
        {
            get { return linkId; }
            set
            {
                if (linkId == value)
                {
                    return;
                }

                linkId = value;
                OnPropertyChanged("LinkId");
            }
        }

        /// <summary>
        /// Gets or sets the DocSource.
        /// </summary>
        [JsonProperty("docsource")]
        public string DocSource
        {
            get { return docSource; }
            set
            {
                if (string.Equals(docSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                docSource = value;
                OnPropertyChanged("DocSource");
            }
        }

        /// <summary>
        /// Gets or sets the FileContent.
        /// </summary>
        [JsonProperty("filecontent")]
        public int[] FileContent
        {
            get { return fileContent; }
            set
            {
                // The check is by reference, as for DocumentIcon. To get a notification after
                // editing the contents, assign a different array instance.
                if (object.Equals(fileContent, value))
                {
                    return;
                }

                fileContent = value;
                OnPropertyChanged("FileContent");
            }
        }

        /// <summary>
        /// Gets or sets the FileName.
        /// </summary>
        [JsonProperty("filename")]
        public string FileName
        {
            get { return fileName; }
            set
            {
                if (string.Equals(fileName, value, StringComparison.Ordinal))
                {
                    return;
                }

                fileName = value;
                OnPropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Gets or sets the FileExtension.
        /// </summary>
        [JsonProperty("fileextension")]
        public string FileExtension
        {
            // The extension is stored apart from FileName and is not derived from it, so updating
            // one leaves the other as it was.
            get { return fileExtension; }
            set
            {
                if (string.Equals(fileExtension, value, StringComparison.Ordinal))
                {
                    return;
                }

                fileExtension = value;
                OnPropertyChanged("FileExtension");
            }
        }

        /// <summary>
        /// Gets or sets the FileSize.
        /// </summary>
        [JsonProperty("filesize")]
        public int FileSize
        {
            get { return fileSize; }
            set
            {
                // The size is not computed from FileContent, so assigning new content leaves this
                // value unchanged until it is set separately.
                if (fileSize == value)
                {
                    return;
                }

                fileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        /// <summary>
        /// Gets or sets the IssuedByID.
        /// </summary>
        [JsonProperty("issuedbyid")]
        public int IssuedById
        {
            get { return issuedById; }
            set
            {
                if (issuedById == value)
                {
                    return;
                }

                issuedById = value;
                OnPropertyChanged("IssuedById");
            }
        }

        /// <summary>
        /// Gets or sets the IssuedBy.
        /// </summary>
        [JsonProperty("issuedby")]
        public string IssuedBy
        {
            // Each id and name pair is handled by two unrelated setters: IssuedById with IssuedBy,
            // IssuedByExId with IssuedByEx, and IssuedCountryId with IssuedCountry. Changing one
            // raises only its own notification, so the caller must keep each pair consistent.
            get { return issuedBy; }
            set
            {
                if (string.Equals(issuedBy, value, StringComparison.Ordinal))
                {
                    return;
                }

                issuedBy = value;
                OnPropertyChanged("IssuedBy");
            }
        }

        /// <summary>
        /// Gets or sets the IssuedByEx.
        /// </summary>
        [JsonProperty("issuedbyex")]
        public string IssuedByEx
        {
            get { return issuedByEx; }
            set
            {
                if (string.Equals(issuedByEx, value, StringComparison.Ordinal))
                {
                    return;
                }

                issuedByEx = value;
                OnPropertyChanged("IssuedByEx");
            }
        }

        /// <summary>
        /// Gets or sets the IssuedByExID.
        /// </summary>
        [JsonProperty("issuedbyexid")]
        public int IssuedByExId
        {
            get { return issuedByExId; }
            set
            {
                if (issuedByExId == value)
                {
                    return;
                }

                issuedByExId = value;
                OnPropertyChanged("IssuedByExId");
            }
        }

        /// <summary>
        /// Gets or sets the IssuedCountryID.
        /// </summary>
        [JsonProperty("issuedcountryid")]
        public int IssuedCountryId
        {
            get { return issuedCountryId; }
            set
            {
                if (issuedCountryId == value)
                {
                    return;
                }

                issuedCountryId = value;
                OnPropertyChanged("IssuedCountryId");
            }
        }

        /// <summary>
        /// Gets or sets the IssuedCountry.
        /// </summary>
        [JsonProperty("issuedcountry")]
        public string IssuedCountry
        {
            get { return issuedCountry; }
            set
            {
                if (string.Equals(issuedCountry, value, StringComparison.Ordinal))
                {
                    return;
                }

                issuedCountry = value;
                OnPropertyChanged("IssuedCountry");
            }
        }

        /// <summary>
        /// Gets or sets the CreatedBy.
        /// </summary>
        [JsonProperty("createdby")]
        public string CreatedBy
        {
            get { return createdBy; }
            set
            {
                if (string.Equals(createdBy, value, StringComparison.Ordinal))
                {
                    return;
                }

                createdBy = value;
                OnPropertyChanged("CreatedBy");
            }
        }

        /// <summary>
        /// Gets or sets the LastModifiedDate.
        /// </summary>
        [JsonProperty("lastmodifieddate")]
        public DateTime LastModifiedDate
        {
            get { return lastModifiedDate; }
            set
            {
                // object.Equals boxes both DateTime values and compares ticks only. Assigning the
                // same instant with a different Kind returns here, and the stored Kind stays as
                // before.
                if (object.Equals(lastModifiedDate, value))
                {
                    return;
                }

                lastModifiedDate = value;
                OnPropertyChanged("LastModifiedDate");
            }
        }

        /// <summary>
        /// Gets or sets the LastModifiedBy.
        /// </summary>
        [JsonProperty("lastmodifiedby")]
        public string LastModifiedBy
        {
            get { return lastModifiedBy; }
            set
            {
                if (string.Equals(lastModifiedBy, value, StringComparison.Ordinal))
                {
                    return;
                }

                lastModifiedBy = value;
                OnPropertyChanged("LastModifiedBy");
            }
        }

        /// <summary>
        /// Gets or sets the First Alert Date.
        /// </summary>
        [JsonProperty("firstalertdate")]
        [Required]
        public DateTime? FirstAlertDate
        {
            // FirstAlertDate is Required but HighAlertDate is not, so validation rejects a null
            // FirstAlertDate and accepts a null HighAlertDate.
            get { return firstAlertDate; }
            set
            {
                if (Nullable.Equals(firstAlertDate, value))
                {
                    return;
                }

                firstAlertDate = value;
                OnPropertyChanged("FirstAlertDate");
            }
        }

        /// <summary>
        /// Gets or sets the Second Alert Date.
        /// </summary>
        [JsonProperty("highalertdate")]
        public DateTime? HighAlertDate
        {
            get { return highAlertDate; }
            set
            {
                // The setter checks only equality, so neither alert date is compared with the
                // other or with ExpiryDate.
                if (Nullable.Equals(highAlertDate, value))
                {
                    return;
                }

                highAlertDate = value;
                OnPropertyChanged("HighAlertDate");
            }
        }

        /// <summary>
        /// Gets or sets the Reminder.
        /// </summary>
        [JsonProperty("reminder")]
        public string Reminder
        {
            get { return reminder; }
            set
            {
                if (string.Equals(reminder, value, StringComparison.Ordinal))
                {
                    return;
                }

                reminder = value;
                OnPropertyChanged("Reminder");
            }
        }

        /// <summary>
        /// Gets or sets the Date when Document is Created.
        /// </summary>
        [JsonProperty("createddate")]
        public DateTime CreatedDate
        {
            get { return createdDate; }
            set
            {
                // This uses the same tick-only comparison as LastModifiedDate. Both hold
                // DateTime.MinValue until a value is set or deserialized.
                if (object.Equals(createdDate, value))
                {
                    return;
                }

                createdDate = value;
                OnPropertyChanged("CreatedDate");
            }
        }

        /// <summary>
        /// Gets or sets the file Ui.
        /// </summary>
        [JsonProperty("fileui")]
        public string FileUi
        {
            get { return fileUi; }
            set
            {
                if (string.Equals(fileUi, value, StringComparison.Ordinal))
                {
                    return;
                }

                fileUi = value;
                OnPropertyChanged("FileUi");
            }
        }

        /// <summary>
        /// Gets or sets the ReferenceNumber.
        /// </summary>
        [JsonProperty("referencenumber")]
        public string ReferenceNumber
        {
            get { return referenceNumber; }
            set
            {
                // ReferenceNumber has its own JSON key and no Required attribute, so null or empty
                // text passes validation even when ReferenceNo is required.
                if (string.Equals(referenceNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                referenceNumber = value;
                OnPropertyChanged("ReferenceNumber");
            }
        }
    }
}
