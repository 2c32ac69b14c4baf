using System.Reflection;

namespace RalraTix.Helpers
{
    public static class ImageHelpers
    {
        /// <summary>
        /// Reads an embedded resource of the app assembly by its full manifest name, extension
        /// included; a missing name throws.
        /// </summary>
        public static byte[] ImageResourceToBytes(string manifestName)
        {
            using (var stream = typeof(ImageHelpers).GetTypeInfo().Assembly.GetManifestResourceStream(manifestName))
            {
                return stream.ToByteArray();
            }
        }
    }
}
