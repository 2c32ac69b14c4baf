/*
 * Maps a JSON error object's error, remedy, solution and severity keys onto properties, with
 * severity typed as ResponseErrorSeverity.
 */
using Newtonsoft.Json;


namespace RalraTix.Infrastructure
{
    public class ResponseError
    {
        [JsonProperty("error")]
        public string Error { get; set; }
        [JsonProperty("remedy")]
        public string Remedy { get; set; }
        [JsonProperty("solution")]
        public string Solution { get; set; }
        [JsonProperty("severity")]
        public ResponseErrorSeverity Severity { get; set; }
    }
}
