/*
 * Holds one rotation period as a bindable model that Json.NET fills from the keys rankname,
 * startdate and enddate; each setter stores the value and raises OnPropertyChanged only when it
 * differs from the current one.
 */
using System;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    /// <summary>
    /// One rotation period of an assignment. The dates stay null until picked.
    /// </summary>
    public class Rotational : ModelBase
    {
        private string _rankName;
        private DateTime? _startDate;
        private DateTime? _endDate;

        [JsonProperty("rankname")]
        public string RankName
        {
            get { return _rankName; }
            set
            {
                if (string.Equals(_rankName, value)) return;
                _rankName = value;
                OnPropertyChanged("RankName");
            }
        }

        [JsonProperty("startdate")]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // Object.Equals on the two nullable dates treats null to null as no change and
                // null to a date as a change, so clearing a date that is already empty raises
                // nothing.
                if (Equals(_startDate, value)) return;
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        [JsonProperty("enddate")]
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                if (Equals(_endDate, value)) return;
                _endDate = value;
                OnPropertyChanged("EndDate");
            }
        }
    }
}
