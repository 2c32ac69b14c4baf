using Newtonsoft.Json;

namespace RalraTix.Helpers
{
    public static class JsonHelper
    {
        /// <summary>
        /// Deep copy made by a round trip through JSON, so only what Json.NET writes is copied.
        /// </summary>
        public static T JsonClone<T>(this T source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source));
        }

        /// <summary>
        /// True when both objects give the same JSON; null against an object is a difference.
        /// </summary>
        public static bool JsonCompare(object first, object second)
        {
            return JsonConvert.SerializeObject(first) == JsonConvert.SerializeObject(second);
        }
    }
}
