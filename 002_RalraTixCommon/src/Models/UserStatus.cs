/*
 * Bindable model pairing a nullable status id with a status text, read from JSON keys statusid and
 * status; each setter notifies only on a real change.
 */
#region

using System;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

#endregion

namespace RalraTix.Common.Models
{
    public class UserStatus : ModelBase
    {
        #region Fields

        private string _status;

        private int? _statusId;

        #endregion

        #region Public Properties

        [JsonProperty("statusid")]
        public int? StatusId
        {
            get
            {
                return _statusId;
            }

            set
            {
                // Both nullable ints compare by value, so null to null or 3 to 3 is skipped, while
                // null to 3 notifies.
                if (Equals(_statusId, value))
                {
                    return;
                }

                _statusId = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("status")]
        public string Status
        {
            get
            {
                return _status;
            }

            set
            {
                // Case-sensitive ordinal comparison; two nulls count as equal.
                if (string.Equals(_status, value, StringComparison.Ordinal))
                {
                    return;
                }

                _status = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
