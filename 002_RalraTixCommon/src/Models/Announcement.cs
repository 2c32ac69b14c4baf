using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    /// <summary>
    /// Announcement shown on the home page. As with alerts, the first letter of ColorCode is the
    /// item's status.
    /// </summary>
    public class Announcement : ModelBase
    {
        private string _contentTitle;
        private string _colorCode;

        [JsonProperty("contenttitle")]
        public string ContentTitle
        {
            get { return _contentTitle; }
            set
            {
                if (string.Equals(_contentTitle, value)) return;
                _contentTitle = value;
                OnPropertyChanged("ContentTitle");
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
    }
}
