using System.Collections.Generic;

namespace RalraTix.Helpers
{
    public static class PathHelpers
    {
        /// <summary>
        /// Splits on both '/' and '\', so the last part is the file name on any platform.
        /// </summary>
        public static IEnumerable<string> SplitPath(this string path)
        {
            return path.Split('/', '\\');
        }
    }
}
