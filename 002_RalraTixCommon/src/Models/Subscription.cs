/*
 * Bindable model holding one string, the plan, read from JSON key plan and notifying only on
 * change.
 */
#region

using System;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

#endregion

namespace RalraTix.Common.Models
{
    public class Subscription : ModelBase
    {
        #region Fields

        private string _plan;

        #endregion

        #region Public Properties

        [JsonProperty("plan")]
        public string Plan
        {
            get
            {
                return _plan;
            }

            set
            {
                // Ordinal comparison treats case as a change, so "A" to "a" notifies, while null
                // to null is skipped.
                if (string.Equals(_plan, value, StringComparison.Ordinal))
                {
                    return;
                }

                _plan = value;
                OnPropertyChanged();
            }
        }

        #endregion
    }
}
