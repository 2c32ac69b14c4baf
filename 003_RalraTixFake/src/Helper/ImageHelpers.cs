using System.IO;
using System.Reflection;

namespace RalraTix.Fake.Helper
{
    /// <summary>
    /// Reads files embedded in this assembly, such as the sample images and PDF.
    /// </summary>
    public static class ImageHelpers
    {
        public static byte[] ImageResourceToBytes(string manifestName)
        {
            var assembly = typeof(ImageHelpers).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream(manifestName))
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
