/*
 * Holds one content item as a bindable model. Private fields sit behind properties whose setters
 * return early on an equal value; otherwise they store the value and call OnPropertyChanged with
 * the property name. Ints and the enum compare with ==, strings compare ordinally, the byte array
 * compares by reference and the two DateTime values compare by ticks. JsonProperty attributes give
 * every property except Html a lowercase JSON key.
 */
using RalraTix.Common.Enums;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;
using System;

namespace RalraTix.Common.Models
{
    public class Media : ModelBase
    {
        private int contentId;
        /// <summary>
        /// The field type here is the ContentType enum imported from RalraTix.Common.Enums. The
        /// string property also named ContentType does not clash, because in a type position only
        /// types and namespaces are looked up, never properties.
        /// </summary>
        private ContentType contentTypeId;
        private int countryId;
        private string country;
        private string contentType;
        private string contentTitle;
        private string linkedUrl;
        private byte[] fileContent;
        private string fileName;
        private DateTime postedDate;
        private DateTime expiryDate;
        private int continentId;
        private string html;

        /// <summary>
        /// Gets or sets the ContentID.
        /// </summary>
        [JsonProperty("contentid")]
        public int ContentId
        {
            get { return contentId; }
            set
            {
                if (contentId == value)
                {
                    return;
                }

                contentId = value;
                OnPropertyChanged("ContentId");
            }
        }

        /// <summary>
        /// Gets or sets the ContentTypeID.
        /// </summary>
        [JsonProperty("contenttypeid")]
        public ContentType ContentTypeId
        {
            get { return contentTypeId; }
            set
            {
                // Enum values compare by their underlying number, so two values with the same
                // number count as equal and return here.
                if (contentTypeId == value)
                {
                    return;
                }

                contentTypeId = value;
                OnPropertyChanged("ContentTypeId");
            }
        }

        /// <summary>
        /// Gets or sets the CountryID.
        /// </summary>
        [JsonProperty("countryid")]
        public int CountryId
        {
            get { return countryId; }
            set
            {
                if (countryId == value)
                {
                    return;
                }

                countryId = value;
                OnPropertyChanged("CountryId");
            }
        }

        /// <summary>
        /// Gets or sets the Country.
        /// </summary>
        [JsonProperty("country")]
        public string Country
        {
            get { return country; }
            set
            {
                if (string.Equals(country, value, StringComparison.Ordinal))
                {
                    return;
                }

                country = value;
                OnPropertyChanged("Country");
            }
        }

        /// <summary>
        /// Gets or sets the ContentType.
        /// </summary>
        [JsonProperty("contenttype")]
        public string ContentType
        {
            get { return contentType; }
            set
            {
                // This text is kept apart from ContentTypeId. Setting either one leaves the other
                // unchanged, so both must be updated to keep them matching.
                if (string.Equals(contentType, value, StringComparison.Ordinal))
                {
                    return;
                }

                contentType = value;
                OnPropertyChanged("ContentType");
            }
        }

        /// <summary>
        /// Gets or sets the ContentTitle.
        /// </summary>
        [JsonProperty("contenttitle")]
        public string ContentTitle
        {
            get { return contentTitle; }
            set
            {
                if (string.Equals(contentTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                contentTitle = value;
                OnPropertyChanged("ContentTitle");
            }
        }

        /// <summary>
        /// Gets or sets the LinkedUrl.
        /// </summary>
        [JsonProperty("linkedurl")]
        public string LinkedUrl
        {
            get { return linkedUrl; }
            set
            {
                // The URL is stored as given, and the setter does no URI parsing or format check.
                if (string.Equals(linkedUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                linkedUrl = value;
                OnPropertyChanged("LinkedUrl");
            }
        }

        /// <summary>
        /// Gets or sets the FileContent.
        /// </summary>
        [JsonProperty("filecontent")]
        public byte[] FileContent
        {
            get { return fileContent; }
            set
            {
                // This is a reference comparison: a new array with the same bytes notifies, while
                // in-place edits do not. Because it is byte[], Newtonsoft writes it as one base64
                // string.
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
        /// Gets or sets the PostedDate.
        /// </summary>
        [JsonProperty("posteddate")]
        public DateTime PostedDate
        {
            get { return postedDate; }
            set
            {
                // PostedDate and ExpiryDate are non-nullable and hold DateTime.MinValue until set.
                // The setters compare only for equality, so the two dates are not checked against
                // each other.
                if (object.Equals(postedDate, value))
                {
                    return;
                }

                postedDate = value;
                OnPropertyChanged("PostedDate");
            }
        }

        /// <summary>
        /// Gets or sets the ExpiryDate.
        /// </summary>
        [JsonProperty("expirydate")]
        public DateTime ExpiryDate
        {
            get { return expiryDate; }
            set
            {
                if (object.Equals(expiryDate, value))
                {
                    return;
                }

                expiryDate = value;
                OnPropertyChanged("ExpiryDate");
            }
        }

        /// <summary>
        /// Gets or sets the ContinentID.
        /// </summary>
        [JsonProperty("continentid")]
        public int ContinentId
        {
            get { return continentId; }
            set
            {
                // ContinentId stays 0 when the key is absent from the JSON. It is independent of
                // CountryId, so changing one does not touch the other.
                if (continentId == value)
                {
                    return;
                }

                continentId = value;
                OnPropertyChanged("ContinentId");
            }
        }

        /// <summary>
        /// Gets or sets the Html.
        /// </summary>
        public string Html
        {
            // Html has no JsonProperty, so under Newtonsoft's default settings it is serialized
            // under its own name "Html", unlike the lowercase keys used above.
            get { return html; }
            set
            {
                if (string.Equals(html, value, StringComparison.Ordinal))
                {
                    return;
                }

                html = value;
                OnPropertyChanged("Html");
            }
        }
    }
}
