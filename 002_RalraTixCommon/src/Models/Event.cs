/*
 * Holds one event entry for a member as a bindable model whose properties map to lowercase JSON
 * keys through Newtonsoft.Json. Every property has a backing field and a setter that returns early
 * when the value is unchanged. Otherwise the setter stores the value and passes only its own name
 * to OnPropertyChanged. Unlike the assignment and education models, none of its values feeds a
 * computed property, so no setter announces a second name. The alert and colour values are kept as
 * plain strings and are neither parsed nor checked.
 */
using System;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    public class Event : ModelBase
    {
        private string _name;
        private string _description;
        private string _colorCode;
        private string _venue;
        private string _country;
        /// <summary>
        /// Both dates are non-nullable, so a value missing from JSON leaves DateTime.MinValue, and
        /// nothing here requires StartDate to come before ExpiryDate.
        /// </summary>
        private DateTime _expiryDate;
        private string _firstAlert;
        private string _highAlert;
        private DateTime _startDate;
        private bool _isRead;
        /// <summary>
        /// MemberId and ReminderId stay 0 until assigned or read from JSON.
        /// </summary>
        private int _memberId;
        private int _reminderId;

        [JsonProperty("name")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Ordinal, case-sensitive comparison: two nulls are equal, but changing only the
                // letter case still counts as a change and notifies.
                if (string.Equals(_name, value)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        [JsonProperty("description")]
        public string Description
        {
            get { return _description; }
            set
            {
                if (string.Equals(_description, value)) return;
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        [JsonProperty("colorcode")]
        public string ColorCode
        {
            get { return _colorCode; }
            set
            {
                if (string.Equals(_colorCode, value)) return;
                _colorCode = value;
                OnPropertyChanged("ColorCode");
            }
        }

        [JsonProperty("venue")]
        public string Venue
        {
            get { return _venue; }
            set
            {
                if (string.Equals(_venue, value)) return;
                _venue = value;
                OnPropertyChanged("Venue");
            }
        }

        [JsonProperty("country")]
        public string Country
        {
            get { return _country; }
            set
            {
                if (string.Equals(_country, value)) return;
                _country = value;
                OnPropertyChanged("Country");
            }
        }

        [JsonProperty("expirydate")]
        public DateTime ExpiryDate
        {
            get { return _expiryDate; }
            set
            {
                // Equals(object, object) boxes both DateTime values and compares their ticks,
                // ignoring Kind, so a UTC and a local value with the same ticks raise nothing.
                if (Equals(_expiryDate, value)) return;
                _expiryDate = value;
                OnPropertyChanged("ExpiryDate");
            }
        }

        [JsonProperty("firstalert")]
        public string FirstAlert
        {
            get { return _firstAlert; }
            set
            {
                if (string.Equals(_firstAlert, value)) return;
                _firstAlert = value;
                OnPropertyChanged("FirstAlert");
            }
        }

        [JsonProperty("highalert")]
        public string HighAlert
        {
            get { return _highAlert; }
            set
            {
                if (string.Equals(_highAlert, value)) return;
                _highAlert = value;
                OnPropertyChanged("HighAlert");
            }
        }

        [JsonProperty("startdate")]
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                if (Equals(_startDate, value)) return;
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        [JsonProperty("isread")]
        public bool IsRead
        {
            get { return _isRead; }
            set
            {
                // Re-setting the same read state is a no-op, so marking an entry read that is
                // already read raises no notification.
                if (_isRead == value) return;
                _isRead = value;
                OnPropertyChanged("IsRead");
            }
        }

        [JsonProperty("memberid")]
        public int MemberId
        {
            get { return _memberId; }
            set
            {
                if (_memberId == value) return;
                _memberId = value;
                OnPropertyChanged("MemberId");
            }
        }

        [JsonProperty("reminderid")]
        public int ReminderId
        {
            get { return _reminderId; }
            set
            {
                if (_reminderId == value) return;
                _reminderId = value;
                OnPropertyChanged("ReminderId");
            }
        }
    }
}
