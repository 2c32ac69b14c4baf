/*
 * Defines the request envelope shapes: the content serialises to the JSON keys "header", holding a
 * token, and "data" as a string. The Description wrapper has no JSON name attribute.
 */
using Newtonsoft.Json;


namespace RalraTix.Infrastructure
{
    public class WebApiRequest
    {
        public WebApiRequestContent Description { get; set; }
    }

    public class WebApiRequestContent
    {
        [JsonProperty("header")]
        public Header Header { get; set; }

        [JsonProperty("data")]
        public string Data { get; set; }
    }

    public class Header
    {
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
