/*
 * Holds one education entry for a member as a bindable model whose properties map to lowercase
 * JSON keys. Each setter returns early when the new value equals the stored one; otherwise it
 * stores the value and passes its own name to OnPropertyChanged. Institution and Specialization
 * also announce InstitutionAndSpecialization, the display text built from both of them on every
 * read.
 */
using System;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    public class Education : ModelBase
    {
        private int _educationId;
        private int _memberId;
        private string _educationLevel;
        private string _institution;
        /// <summary>
        /// Non-nullable dates: values never set stay at DateTime.MinValue, and nothing here checks
        /// that EndDate falls after StartDate.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        private string _specialization;

        [JsonProperty("educationid")]
        public int EducationId
        {
            get { return _educationId; }
            set
            {
                if (_educationId == value) return;
                _educationId = value;
                OnPropertyChanged("EducationId");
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

        [JsonProperty("educationlevel")]
        public string EducationLevel
        {
            get { return _educationLevel; }
            set
            {
                if (string.Equals(_educationLevel, value)) return;
                _educationLevel = value;
                OnPropertyChanged("EducationLevel");
            }
        }

        [JsonProperty("institution")]
        public string Institution
        {
            get { return _institution; }
            set
            {
                if (string.Equals(_institution, value)) return;
                _institution = value;
                // InstitutionAndSpecialization starts with Institution in both of its forms, so it
                // must be refreshed on every institution change.
                OnPropertyChanged("InstitutionAndSpecialization");
                OnPropertyChanged("Institution");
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

        [JsonProperty("enddate")]
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                if (Equals(_endDate, value)) return;
                _endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        [JsonProperty("specialization")]
        public string Specialization
        {
            get { return _specialization; }
            set
            {
                if (string.Equals(_specialization, value)) return;
                _specialization = value;
                // Specialization decides whether the combined text has a second part, so clearing
                // it also changes the display.
                OnPropertyChanged("InstitutionAndSpecialization");
                OnPropertyChanged("Specialization");
            }
        }

        /// <summary>
        /// Has no JsonIgnore, so Newtonsoft.Json writes it out when serializing. Because it has no
        /// setter, it is skipped when JSON is read back.
        /// </summary>
        public string InstitutionAndSpecialization
        {
            get
            {
                // Institution "X" with Specialization "Y" gives "X, Y"; with Specialization null
                // or "" the result is just "X".
                return !string.IsNullOrEmpty(Specialization) ? 
                    string.Format("{0}, {1}", Institution, Specialization) : Institution;
            }
        }
    }
}
