using System.Linq;
using System.Security.Cryptography;
using System.Text;
using RalraTix.Interfaces;

namespace RalraTix.Services.Internal
{
    /// <summary>
    /// Lowercase hex of the MD5 hash of the UTF-8 bytes, e.g. "abc" gives
    /// "900150983cd24fb0d6963f7d28e17f72".
    /// </summary>
    public class MD5Cryptor : IMD5Cryptor
    {
        public string Encrypt(string inputString)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(inputString)).Select(b => b.ToString("x2")));
            }
        }
    }
}
