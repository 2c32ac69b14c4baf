/*
 * Wraps a list of items of type T together with a Total count as a bindable model mapped to the
 * JSON keys summary and total.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    public class ContentList<T> : ModelBase
    {
        private List<T> _summary;
        private int _total;

        [JsonProperty("summary")]
        public List<T> Summary
        {
            get { return _summary; }
            set
            {
                // Compares list references, so filling the existing list in place raises no
                // notification.
                if (Equals(_summary, value)) return;
                _summary = value;

                OnPropertyChanged("Summary");
            }
        }

        [JsonProperty("total")]
        public int Total
        {
            get { return _total; }
            set
            {
                if (_total == value) return;
                _total = value;
                OnPropertyChanged("Total");
            }
        }
    }
}
