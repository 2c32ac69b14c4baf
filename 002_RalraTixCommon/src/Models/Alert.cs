/*
 * Home page alert model whose properties map to lowercase JSON keys and raise change notification
 * only when the new value differs from the stored one, so repeating an assignment causes no UI
 * update.
 */
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    /// <summary>
    /// Document reminder shown on the home page. The first letter of ColorCode is the item's
    /// status, so it must not be empty.
    /// </summary>
    public class Alert : ModelBase
    {
        private string _docTitle;
        private string _colorCode;
        private int _reminderId;
        private bool _isRead;

        [JsonProperty("doctitle")]
        public string DocTitle
        {
            get { return _docTitle; }
            set
            {
                // The static string.Equals compares ordinally and case-sensitively, so a change of
                // case alone still notifies.
                if (string.Equals(_docTitle, value)) return;
                _docTitle = value;
                // The property name is passed as a literal, so renaming the property means
                // changing this string as well.
                OnPropertyChanged("DocTitle");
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

        /// <summary>
        /// A reply without the "reminderid" key leaves the field at its default of 0 and raises no
        /// notification.
        /// </summary>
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

        [JsonProperty("isread")]
        public bool IsRead
        {
            get { return _isRead; }
            set
            {
                if (_isRead == value) return;
                _isRead = value;
                OnPropertyChanged("IsRead");
            }
        }
    }
}
