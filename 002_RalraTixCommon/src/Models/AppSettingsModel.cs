/*
 * Holds plain data models for member preferences, a next-of-kin contact, a search hit and settings
 * values, each mapped to lowercase JSON keys via Newtonsoft attributes. Every property follows the
 * same setter pattern: compare the incoming value with the backing field, return early if they
 * match, otherwise store it and call the inherited OnPropertyChanged with the property's name.
 * Equal writes therefore raise no notification, which keeps redundant updates out of any listener.
 * The classes share no state and need no call order; each is filled by deserialization or by
 * setting properties one at a time.
 */
using System;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    /// <summary>
    /// Member-level switches and two integer settings; an unset instance holds 0 for both ints and
    /// false for every bool.
    /// </summary>
    public class MemberPreferences : ModelBase
    {
        /// <summary>
        /// Backing fields are written only through the property setters, so assigning a field
        /// directly would skip the change notification.
        /// </summary>
        private int _locationId;
        private bool _alerts;
        private bool _announcements;
        private bool _emailDelivery;
        private int _linkExpiry;
        private bool _allowDownloads;

        [JsonProperty("locationid")]
        public int LocationId
        {
            get { return _locationId; }
            set
            {
                // The early return is what suppresses a notification when a deserializer or
                // binding writes back the same value, for example setting LocationId to 5 while it
                // already holds 5.
                if (_locationId == value) return;
                _locationId = value;
                // The notification name is a literal string that must match the property name
                // exactly; renaming the property without updating this string leaves listeners
                // watching a name that no longer fires.
                OnPropertyChanged("LocationId");
            }
        }

        [JsonProperty("alerts")]
        public bool Alerts
        {
            get { return _alerts; }
            set
            {
                if (_alerts == value) return;
                _alerts = value;
                OnPropertyChanged("Alerts");
            }
        }

        [JsonProperty("announcements")]
        public bool Announcements
        {
            get { return _announcements; }
            set
            {
                if (_announcements == value) return;
                _announcements = value;
                OnPropertyChanged("Announcements");
            }
        }

        [JsonProperty("emaildelivery")]
        public bool EmailDelivery
        {
            get { return _emailDelivery; }
            set
            {
                if (_emailDelivery == value) return;
                _emailDelivery = value;
                OnPropertyChanged("EmailDelivery");
            }
        }

        /// <summary>
        /// Stored as a bare int with no range check, so negative or zero values are accepted and
        /// passed through as given.
        /// </summary>
        [JsonProperty("linkexpiry")]
        public int LinkExpiry
        {
            get { return _linkExpiry; }
            set
            {
                if (_linkExpiry == value) return;
                _linkExpiry = value;
                OnPropertyChanged("LinkExpiry");
            }
        }

        [JsonProperty("allowdownloads")]
        public bool AllowDownloads
        {
            get { return _allowDownloads; }
            set
            {
                if (_allowDownloads == value) return;
                _allowDownloads = value;
                OnPropertyChanged("AllowDownloads");
            }
        }
    }

    /// <summary>
    /// Contact record for one person linked to a member via MemberId, with free-text address lines
    /// and both a country name and a country id.
    /// </summary>
    public class NextOfKin : ModelBase
    {
        private int _nextOfKinId;
        private int _memberId;
        private string _fullName;
        private string _telephone;
        private string _email;
        private string _address1;
        private string _address2;
        private string _address3;
        private string _city;
        private string _country;
        private int _countryId;
        private string _zipCode;
        private string _relationship;

        [JsonProperty("nextofkinid")]
        public int NextOfKinId
        {
            get { return _nextOfKinId; }
            set
            {
                if (_nextOfKinId == value) return;
                _nextOfKinId = value;
                OnPropertyChanged("NextOfKinId");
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

        [JsonProperty("fullname")]
        public string Fullname
        {
            get { return _fullName; }
            set
            {
                // Ordinal comparison is case-sensitive and treats two nulls as equal, so changing
                // "smith" to "Smith" notifies but null to null does not.
                if (string.Equals(_fullName, value, StringComparison.Ordinal)) return;
                _fullName = value;
                // The property, its JSON key and this notification all use "Fullname", while the
                // field is spelled _fullName; code that binds by name must use the property's
                // spelling.
                OnPropertyChanged("Fullname");
            }
        }

        [JsonProperty("telephone")]
        public string Telephone
        {
            get { return _telephone; }
            set
            {
                if (string.Equals(_telephone, value, StringComparison.Ordinal)) return;
                _telephone = value;
                OnPropertyChanged("Telephone");
            }
        }

        [JsonProperty("email")]
        public string Email
        {
            get { return _email; }
            set
            {
                if (string.Equals(_email, value, StringComparison.Ordinal)) return;
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        [JsonProperty("address1")]
        public string Address1
        {
            get { return _address1; }
            set
            {
                if (string.Equals(_address1, value, StringComparison.Ordinal)) return;
                _address1 = value;
                OnPropertyChanged("Address1");
            }
        }

        [JsonProperty("address2")]
        public string Address2
        {
            get { return _address2; }
            set
            {
                if (string.Equals(_address2, value, StringComparison.Ordinal)) return;
                _address2 = value;
                OnPropertyChanged("Address2");
            }
        }

        [JsonProperty("address3")]
        public string Address3
        {
            get { return _address3; }
            set
            {
                if (string.Equals(_address3, value, StringComparison.Ordinal)) return;
                _address3 = value;
                OnPropertyChanged("Address3");
            }
        }

        [JsonProperty("city")]
        public string City
        {
            get { return _city; }
            set
            {
                if (string.Equals(_city, value, StringComparison.Ordinal)) return;
                _city = value;
                OnPropertyChanged("City");
            }
        }

        /// <summary>
        /// Country and CountryId are independent fields; setting one never updates the other, so
        /// callers must keep them consistent themselves.
        /// </summary>
        [JsonProperty("country")]
        public string Country
        {
            get { return _country; }
            set
            {
                if (string.Equals(_country, value, StringComparison.Ordinal)) return;
                _country = value;
                OnPropertyChanged("Country");
            }
        }

        /// <summary>
        /// An unset CountryId reads as 0, which cannot be told apart from an explicit 0 sent in
        /// JSON.
        /// </summary>
        [JsonProperty("countryid")]
        public int CountryId
        {
            get { return _countryId; }
            set
            {
                if (_countryId == value) return;
                _countryId = value;
                OnPropertyChanged("CountryId");
            }
        }

        /// <summary>
        /// Kept as a string, so leading zeros and letters in postal codes survive unchanged.
        /// </summary>
        [JsonProperty("zipcode")]
        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                if (string.Equals(_zipCode, value, StringComparison.Ordinal)) return;
                _zipCode = value;
                OnPropertyChanged("ZipCode");
            }
        }

        [JsonProperty("relationship")]
        public string Relationship
        {
            get { return _relationship; }
            set
            {
                if (string.Equals(_relationship, value, StringComparison.Ordinal)) return;
                _relationship = value;
                OnPropertyChanged("Relationship");
            }
        }
    }

    /// <summary>
    /// A single item returned by a search, carrying an id and a display name and usable wherever
    /// the ISearchable interface is expected.
    /// </summary>
    public class SearchResult : ModelBase, Interfaces.ISearchable
    {
        private int _id;
        private string _name;
        private bool _isCustom;

        [JsonProperty("id")]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        [JsonProperty("name")]
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Unlike every other property in this file, IsCustom has no JsonProperty attribute, so it
        /// does not get a lowercase JSON key like the rest.
        /// </summary>
        public bool IsCustom
        {
            get { return _isCustom; }
            set
            {
                // Same guard as the other setters: flipping false to true notifies once, and a
                // second write of true is ignored.
                if (_isCustom == value) return;
                _isCustom = value;
                OnPropertyChanged("IsCustom");
            }
        }
    }

    /// <summary>
    /// Wraps a single string value under the JSON key "keyvalue"; an unset instance holds null.
    /// </summary>
    public class SettingKeyValue : ModelBase
    {
        private string _keyValue;

        [JsonProperty("keyvalue")]
        public string KeyValue
        {
            get { return _keyValue; }
            set
            {
                if (string.Equals(_keyValue, value, StringComparison.Ordinal)) return;
                _keyValue = value;
                OnPropertyChanged("KeyValue");
            }
        }
    }

    /// <summary>
    /// An integer code paired with a display name, read from JSON keys "code" and "name".
    /// </summary>
    public class SettingPair : ModelBase
    {
        private int _code;
        private string _name;

        [JsonProperty("code")]
        public int Code
        {
            get { return _code; }
            set
            {
                // Integer comparison here means a code of 0 set on a new instance raises nothing,
                // since the field already defaults to 0.
                if (_code == value) return;
                _code = value;
                OnPropertyChanged("Code");
            }
        }

        [JsonProperty("name")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Setting Name from null to an empty string counts as a change under ordinal
                // comparison and raises a notification.
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }
    }
}
