/*
 * Holds one lookup setting as a bindable model. Each setter returns early on an equal value;
 * otherwise it stores the value and calls OnPropertyChanged with the property name. JsonProperty
 * attributes map each property to a lowercase JSON key, and CategoryId is typed by the
 * LookupCategory enum.
 */
using RalraTix.Common.Enums;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;
using System;

namespace RalraTix.Common.Models
{
    public class Setting : ModelBase
    {
        private string value;
        private string categoryName;
        private LookupCategory categoryId;
        private int parentId;
        private int lookupId;

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        [JsonProperty("value")]
        public string Value
        {
            // A getter has no value parameter, so the bare name reads the field. The setter must
            // write this.value, because there value means the incoming argument.
            get { return value; }
            set
            {
                if (string.Equals(this.value, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the CategoryName.
        /// </summary>
        [JsonProperty("categoryname")]
        public string CategoryName
        {
            get { return categoryName; }
            set
            {
                if (string.Equals(categoryName, value, StringComparison.Ordinal))
                {
                    return;
                }

                categoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }

        /// <summary>
        /// Gets or sets the CategoryID.
        /// </summary>
        [JsonProperty("categoryid")]
        public LookupCategory CategoryId
        {
            get { return categoryId; }
            set
            {
                // LookupCategory values compare by their underlying number, so a repeated
                // assignment of the same number returns here without a notification.
                if (categoryId == value)
                {
                    return;
                }

                categoryId = value;
                OnPropertyChanged("CategoryId");
            }
        }

        /// <summary>
        /// Gets or sets the ParentID.
        /// </summary>
        [JsonProperty("parentid")]
        public int ParentId
        {
            get { return parentId; }
            set
            {
                // ParentId and LookupId are plain ints that stay 0 when absent from the JSON.
                // Nothing here links a ParentId to another Setting's LookupId.
                if (parentId == value)
                {
                    return;
                }

                parentId = value;
                OnPropertyChanged("ParentId");
            }
        }

        /// <summary>
        /// Gets or sets the LookupID.
        /// </summary>
        [JsonProperty("lookupid")]
        public int LookupId
        {
            get { return lookupId; }
            set
            {
                if (lookupId == value)
                {
                    return;
                }

                lookupId = value;
                OnPropertyChanged("LookupId");
            }
        }
    }
}
