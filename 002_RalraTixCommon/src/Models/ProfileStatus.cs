/*
 * Bindable model holding one JSON field, completeness, as a double that notifies only on change.
 */
#region

using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

#endregion

namespace RalraTix.Common.Models
{
    public class ProfileStatus : ModelBase
    {
        #region Fields

        private double _completeness;

        #endregion

        #region Public Properties

        [JsonProperty("completeness")]
        public double Completeness
        {
            get
            {
                return _completeness;
            }

            set
            {
                // Exact equality: NaN never equals itself, so assigning NaN again notifies each
                // time.
                if (_completeness == value)
                {
                    return;
                }

                _completeness = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
