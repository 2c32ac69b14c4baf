/*
 * Maps a JSON response envelope: the "header" key fills HeaderString as text, and status and data
 * map as named.
 */
using Newtonsoft.Json;


namespace RalraTix.Infrastructure
{
    public class ResponseContent
    {
        [JsonProperty("header")]
        public string HeaderString { get; set; }
        public Header Header { get; set; }
        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("data")]
        public object Data { get; set; }
    }
}
