/*
 * Bindable model grouping a member with next-of-kin and education lists, filled from JSON by
 * Json.NET. Each setter returns early when the value is unchanged and otherwise stores it and
 * calls OnPropertyChanged.
 */
#region

using System.Collections.Generic;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

#endregion

namespace RalraTix.Common.Models
{
    public class MemberProfile : ModelBase
    {
        #region Fields

        private List<Education> _educationDetails;

        private Member _member;

        private List<NextOfKin> _nextOfKinDetails;

        #endregion

        #region Public Properties

        /// <summary>
        /// The JSON key is MemberProfile, not Member, so changing this attribute breaks reading
        /// existing payloads while renaming the property does not.
        /// </summary>
        [JsonProperty("MemberProfile")]
        public Member Member
        {
            get
            {
                return _member;
            }

            set
            {
                // Static Equals handles null, so assigning null over null is skipped.
                if (Equals(_member, value))
                {
                    return;
                }

                _member = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("NextOfKinDetails")]
        public List<NextOfKin> NextOfKinDetails
        {
            get
            {
                return _nextOfKinDetails;
            }

            set
            {
                // Lists compare by reference here, so adding to the same list raises no
                // notification; only assigning a different list does.
                if (Equals(_nextOfKinDetails, value))
                {
                    return;
                }

                _nextOfKinDetails = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("EducationDetails")]
        public List<Education> EducationDetails
        {
            get
            {
                return _educationDetails;
            }

            set
            {
                if (Equals(_educationDetails, value))
                {
                    return;
                }

                _educationDetails = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
