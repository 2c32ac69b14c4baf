/*
 * Reads a public property of any object by name through reflection, returning an empty string when
 * no such property exists; a found property holding null returns null.
 */
using Xamariners.Core.Shared.Common.Extensions;
using Xamariners.Core.Shared.Common.Helpers;

namespace RalraTix.Common.Extensions
{
    public static class ObjectExtensions
    {
        public static object GetPropertyValue(this object o, string propertyName)
        {
            object objValue = string.Empty;
            var propertyInfo = o.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                objValue = propertyInfo.GetValue(o, null);
            }

            return objValue;
        }
    }
}
