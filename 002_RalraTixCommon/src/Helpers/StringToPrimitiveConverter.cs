/*
 * A Json.NET converter for type T whose JSON token is a string holding T's own JSON text; reading
 * parses that inner text as T.
 */
#region

using System;
using Newtonsoft.Json;

#endregion

namespace RalraTix.Common.Helpers
{
    public class StringToPrimitiveConverter<T> : JsonConverter
    {
        #region Public Methods and Operators

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }

        public override object ReadJson(
            JsonReader reader,
            Type objectType,
            object existingValue,
            JsonSerializer serializer)
        {
            // The cast needs a string token; for T of int, the string "42" parses to 42.
            return JsonConvert.DeserializeObject<T>((string)reader.Value);
        }

        public override bool CanConvert(Type objectType)
        {
            // Only T itself matches, not subclasses or its nullable form.
            return objectType == typeof(T);
        }

        #endregion
    }
}
