/*
 * Holds one work assignment record, either at sea with rank and vessel or ashore with job title
 * and department, as a bindable model whose properties map to lowercase JSON keys through
 * Newtonsoft.Json. Every stored property follows one pattern. The setter compares the new value
 * with its backing field and returns early when they match. Otherwise it stores the value and
 * passes its own name to OnPropertyChanged. Setters whose value feeds a computed display property
 * also pass that property's name, so SeaRankVessel, OfficeJobDepartment and RotationalUnitInWeeks
 * are announced whenever one of their inputs changes. The computed properties carry JsonIgnore and
 * are rebuilt from the stored fields on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    public class Assignment : ModelBase
    {
        /// <summary>
        /// Value-type backing fields start at zero, false or DateTime.MinValue until set or
        /// deserialized. The zero IDs matter because SeaRankVessel treats a RankId or VesselId of 0
        /// as the signal to show RankOthers or VesselEx instead.
        /// </summary>
        private string _rankName;
        private int _rankId;
        private string _rankOthers;
        private string _jobTitle;
        private string _company;
        private string _department;
        private int _departmentId;
        private string _description;
        private int _totalSeatimeDays;
        private bool _isPrivate;
        private string _country;
        private int _countryId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int _assignmentType;
        private string _location;
        private int _assignmentId;
        private int _vesselId;
        private string _vessel;
        private int _vesselExId;
        private string _vesselEx;
        private string _vesselType;
        private int _vesselTypeId;
        private string _portOfRegistry;
        private DateTime _createdDate;
        private int _memberId;
        private bool _isRotational;
        private int _rotationalUnitInDays;
        /// <summary>
        /// Holds whatever list instance is assigned; the model neither creates nor copies one, so
        /// it stays null until set or deserialized.
        /// </summary>
        private IList<Rotational> _rotationalAssignments;

        [JsonProperty("rankname")]
        public string RankName
        {
            get { return _rankName; }
            set
            {
                // The static string.Equals is null-safe and ordinal, so two nulls count as equal
                // and skip notification, while a change only in letter case is a real change.
                if (string.Equals(_rankName, value)) return;
                _rankName = value;
                // SeaRankVessel reads RankName, so its name is passed too; without this line the
                // combined label would stay stale after a rank name change.
                OnPropertyChanged("SeaRankVessel");
                OnPropertyChanged("RankName");
            }
        }

        [JsonProperty("rankid")]
        public int RankId
        {
            get { return _rankId; }
            set
            {
                if (_rankId == value) return;
                _rankId = value;
                // RankId decides whether SeaRankVessel shows RankName or RankOthers, so switching
                // it between 0 and non-zero changes that label even when neither text changes.
                OnPropertyChanged("SeaRankVessel");
                OnPropertyChanged("RankId");
            }
        }

        [JsonProperty("rankothers")]
        public string RankOthers
        {
            get { return _rankOthers; }
            set
            {
                if (string.Equals(_rankOthers, value)) return;
                _rankOthers = value;
                OnPropertyChanged("SeaRankVessel");
                OnPropertyChanged("RankOthers");
            }
        }

        /// <summary>
        /// Required is a DataAnnotations marker only; the setter still accepts null or empty text,
        /// so any rejection depends on whatever runs the attribute checks.
        /// </summary>
        [JsonProperty("jobtitle"), Required]
        public string JobTitle
        {
            get { return _jobTitle; }
            set
            {
                if (string.Equals(_jobTitle, value)) return;
                _jobTitle = value;
                // OfficeJobDepartment starts with JobTitle in both of its forms, so every title
                // change must refresh it.
                OnPropertyChanged("OfficeJobDepartment");
                OnPropertyChanged("JobTitle");
            }
        }

        [JsonProperty("company"), Required]
        public string Company
        {
            get { return _company; }
            set
            {
                if (string.Equals(_company, value)) return;
                _company = value;
                OnPropertyChanged("Company");
            }
        }

        [JsonProperty("department")]
        public string Department
        {
            get { return _department; }
            set
            {
                if (string.Equals(_department, value)) return;
                _department = value;
                // Department decides both whether OfficeJobDepartment has a second part and what
                // that part says.
                OnPropertyChanged("OfficeJobDepartment");
                OnPropertyChanged("Department");
            }
        }

        [JsonProperty("departmentid")]
        public int DepartmentId
        {
            get { return _departmentId; }
            set
            {
                if (_departmentId == value) return;
                _departmentId = value;
                OnPropertyChanged("DepartmentId");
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

        [JsonProperty("totalseatimedays")]
        public int TotalSeatimeDays
        {
            get { return _totalSeatimeDays; }
            set
            {
                if (_totalSeatimeDays == value) return;
                _totalSeatimeDays = value;
                OnPropertyChanged("TotalSeatimeDays");
            }
        }

        [JsonProperty("isprivate")]
        public bool IsPrivate
        {
            get { return _isPrivate; }
            set
            {
                if (_isPrivate == value) return;
                _isPrivate = value;
                OnPropertyChanged("IsPrivate");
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

        [JsonProperty("startdate"), Required]
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // Equals(object, object) boxes both nullable dates: two nulls match, a null and a
                // date don't, and two dates match when their values are equal, so re-setting the
                // same date raises nothing.
                if (Equals(_startDate, value)) return;
                _startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        [JsonProperty("enddate"), Required]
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

        [JsonProperty("assignmenttype")]
        public int AssignmentType
        {
            get { return _assignmentType; }
            set
            {
                if (_assignmentType == value) return;
                _assignmentType = value;
                OnPropertyChanged("AssignmentType");
            }
        }

        [JsonProperty("location"), Required]
        public string Location
        {
            get { return _location; }
            set
            {
                if (string.Equals(_location, value)) return;
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        [JsonProperty("assignmentid")]
        public int AssignmentId
        {
            get { return _assignmentId; }
            set
            {
                if (_assignmentId == value) return;
                _assignmentId = value;
                OnPropertyChanged("AssignmentId");
            }
        }

        [JsonProperty("vesselid")]
        public int VesselId
        {
            get { return _vesselId; }
            set
            {
                if (_vesselId == value) return;
                _vesselId = value;
                // VesselId selects between Vessel and VesselEx in SeaRankVessel, the same way
                // RankId selects the rank text.
                OnPropertyChanged("SeaRankVessel");
                OnPropertyChanged("VesselId");
            }
        }

        [JsonProperty("vessel")]
        public string Vessel
        {
            get { return _vessel; }
            set
            {
                if (string.Equals(_vessel, value)) return;
                _vessel = value;
                OnPropertyChanged("SeaRankVessel");
                OnPropertyChanged("Vessel");
            }
        }

        [JsonProperty("vesselexid")]
        public int VesselExId
        {
            get { return _vesselExId; }
            set
            {
                if (_vesselExId == value) return;
                _vesselExId = value;
                // VesselExId, unlike VesselEx, is not read by SeaRankVessel, so only its own name
                // is passed.
                OnPropertyChanged("VesselExId");
            }
        }

        [JsonProperty("vesselex")]
        public string VesselEx
        {
            get { return _vesselEx; }
            set
            {
                if (string.Equals(_vesselEx, value)) return;
                _vesselEx = value;
                OnPropertyChanged("SeaRankVessel");
                OnPropertyChanged("VesselEx");
            }
        }

        [JsonProperty("vesseltype")]
        public string VesselType
        {
            get { return _vesselType; }
            set
            {
                if (string.Equals(_vesselType, value)) return;
                _vesselType = value;
                OnPropertyChanged("VesselType");
            }
        }

        [JsonProperty("vesseltypeid")]
        public int VesselTypeId
        {
            get { return _vesselTypeId; }
            set
            {
                if (_vesselTypeId == value) return;
                _vesselTypeId = value;
                OnPropertyChanged("VesselTypeId");
            }
        }

        [JsonProperty("portofregistry"), Required]
        public string PortOfRegistry
        {
            get { return _portOfRegistry; }
            set
            {
                if (string.Equals(_portOfRegistry, value)) return;
                _portOfRegistry = value;
                OnPropertyChanged("PortOfRegistry");
            }
        }

        /// <summary>
        /// A plain DateTime, so a value never set leaves DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("createddate")]
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                // DateTime equality compares ticks only, so two values differing only in Kind
                // count as equal and raise nothing.
                if (Equals(_createdDate, value)) return;
                _createdDate = value;
                OnPropertyChanged("CreatedDate");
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

        [JsonProperty("isrotational")]
        public bool IsRotational
        {
            get { return _isRotational; }
            set
            {
                if (_isRotational == value) return;
                _isRotational = value;
                OnPropertyChanged("IsRotational");
            }
        }

        [JsonProperty("rotationalunitindays")]
        public int RotationalUnitInDays
        {
            get { return _rotationalUnitInDays; }
            set
            {
                if (_rotationalUnitInDays == value) return;
                _rotationalUnitInDays = value;
                // RotationalUnitInWeeks is computed from this value, so it is announced alongside
                // it.
                OnPropertyChanged("RotationalUnitInWeeks");
                OnPropertyChanged("RotationalUnitInDays");
            }
        }

        [JsonProperty("rotationalassignments")]
        public IList<Rotational> RotationalAssignments
        {
            get { return _rotationalAssignments; }
            set
            {
                // For list types that don't override Equals this compares references. Assigning a
                // different list with the same items still notifies, while adding to or removing
                // from the current list goes through no setter and raises nothing here.
                if (Equals(_rotationalAssignments, value)) return;
                _rotationalAssignments = value;
                OnPropertyChanged("RotationalAssignments");
            }
        }

        [JsonIgnore]
        public int RotationalUnitInWeeks
        {
            get
            {
                // Integer division truncates: 10 days reads as 1 week and 6 days as 0, so the
                // weeks view hides up to six leftover days.
                return RotationalUnitInDays / 7;
            }
            set
            {
                // Compares against the truncated week count, so with 10 days stored, setting 1
                // week returns early and the 10 days are kept.
                if (RotationalUnitInWeeks == value) return;
                // Writes through RotationalUnitInDays rather than the field so that its equality
                // check and notifications run; setting 3 weeks stores 21 days.
                RotationalUnitInDays = value * 7;
                OnPropertyChanged("RotationalUnitInWeeks");
            }
        }

        [JsonIgnore]
        public string SeaRankVessel => string.Format("{0}, {1}", RankId != 0 ? RankName : RankOthers, VesselId != 0 ? Vessel : VesselEx);

        [JsonIgnore]
        public string OfficeJobDepartment
        {
            get
            {
                // string.IsNullOrEmpty treats null and "" alike: JobTitle "T" with Department "D"
                // gives "T, D", while with no department it gives just "T".
                return !string.IsNullOrEmpty(Department) ? string.Format("{0}, {1}", JobTitle, Department) : JobTitle;
            }
        }
    }
}
