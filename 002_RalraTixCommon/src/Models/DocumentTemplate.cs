using Newtonsoft.Json;
using Xamariners.Core.Shared.Models;

namespace RalraTix.Common.Models
{
    /// <summary>
    /// Names the form template of a document type; template 1 asks for the reference, dates,
    /// place of issue and issuer.
    /// </summary>
    public class DocumentTemplate : ModelBase
    {
        private int _docTypeId;
        private int _templateId;

        [JsonProperty("doctypeid")]
        public int DocTypeId
        {
            get { return _docTypeId; }
            set
            {
                if (_docTypeId == value) return;
                _docTypeId = value;
                OnPropertyChanged("DocTypeId");
            }
        }

        [JsonProperty("templateid")]
        public int TemplateId
        {
            get { return _templateId; }
            set
            {
                if (_templateId == value) return;
                _templateId = value;
                OnPropertyChanged("TemplateId");
            }
        }
    }
}
