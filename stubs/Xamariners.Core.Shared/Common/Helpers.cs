// Stand-in for Xamariners.Core.Shared: string, exception, trace and reflection helpers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Xamariners.Core.Shared.Common.Helpers
{
    public static class StringHelpers
    {
        /// <summary>
        /// "19,3" gives [19, 3].
        /// </summary>
        public static List<int> StringToIntList(this string value)
        {
            return value.Split(',').Select(x => int.Parse(x.Trim())).ToList();
        }

        /// <summary>
        /// "1" and "true" (any case) are true; anything else is false.
        /// </summary>
        public static bool StringToBool(this string value)
        {
            return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// "DocTitle" gives "Doc Title". Only places without a space get one, so running it again
        /// changes nothing.
        /// </summary>
        public static string SplitCamelCase(this string value)
        {
            return Regex.Replace(value, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }
    }

    public static class ExceptionHelpers
    {
        public static bool HasInnerExceptions(Exception exception)
        {
            return exception.InnerException != null;
        }

        public static string GetInnermostExceptionMessage(Exception exception)
        {
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }

            return exception.Message;
        }
    }

    public static class TraceHelpers
    {
        public static void WriteToTrace(string message)
        {
            Trace.WriteLine(message);
        }
    }

    public static class ReflectionExtensions
    {
        /// <summary>
        /// Same values as System.Reflection.BindingFlags.
        /// </summary>
        [Flags]
        public enum BindingFlags
        {
            Default = 0,
            IgnoreCase = 1,
            DeclaredOnly = 2,
            Instance = 4,
            Static = 8,
            Public = 16,
            NonPublic = 32,
            FlattenHierarchy = 64
        }

        public static PropertyInfo[] GetProperties(this Type type, BindingFlags bindingFlags)
        {
            return type.GetProperties((System.Reflection.BindingFlags)bindingFlags);
        }
    }
}
